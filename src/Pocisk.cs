/*
 * Moves a projectile toward a target Transform once per physics step, damages that target on
 * trigger contact and then destroys itself, spawning an optional effect. Aplikuj should set damage
 * and target before Start, since both movement coroutines read the target from their first step.
 * With exactly one child the projectile aims that child once and homes in; otherwise it turns in
 * 2D each step. Losing the target ends the coroutine and destroys the projectile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class Pocisk : MonoBehaviour
{
	public GameObject efekt;
	public float predkosc;
	[HideInInspector]
	public Transform cel;
	[HideInInspector]
	public float obrazenia;
	
	public virtual void Start()
	{
		if (transform.childCount == 1) {
			StartCoroutine(Namierzanie());
		}
		else {
			StartCoroutine(Obrot());
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Colliders other than the assigned target are passed through.
		if (cel && other.transform == cel.transform) {
			((Dane)other.GetComponent(typeof(Dane))).Zaatakowano(obrazenia);
			Zniszcz();
		}
	}
	
	public virtual IEnumerator Namierzanie()
	{
		Transform dziecko = transform.GetChild(0);
		dziecko.transform.LookAt(cel.position);
		while (cel) {
			if (cel) {
				// predkosc is distance per fixed step, not scaled by time; the aim point sits 0.4
				// below the target on z.
				transform.position = Vector3.MoveTowards(transform.position, cel.position - new Vector3(0f, 0f, 0.4f), predkosc);
			}
			else {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		Zniszcz();
	}
	
	public virtual IEnumerator Obrot()
	{
		while (cel) {
			Vector3 look = cel.position - transform.position;
			if (look != Vector3.zero) {
				// Heading in degrees about z; for example look (0,1,0) gives 90.
				float angle = Mathf.Atan2(look.y, look.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			}
			if (cel) {
				// Vector2 drops z, so movement stays in the xy plane.
				transform.position = Vector2.MoveTowards(transform.position, cel.position, predkosc);
			}
			else {
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		Zniszcz();
	}
	
	public virtual void Zniszcz()
	{
		if (efekt) {
			Transform e = ((GameObject)Instantiate(efekt, transform.position, Quaternion.identity)).transform;
			e.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		}
		Destroy(gameObject);
	}
	
	public virtual void Aplikuj(float obr, Transform ce)
	{
		obrazenia = obr;
		cel = ce;
	}
}
