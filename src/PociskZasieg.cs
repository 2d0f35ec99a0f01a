/*
 * A ranged shot that moves forward each fixed step while Start turns it about y. It then stops,
 * enables its trigger, spawns wybuch and removes itself after czas. Aplikuj must set damage and
 * target before Start runs.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PociskZasieg : MonoBehaviour
{
	public float czas;
	public float predkosc;
	public GameObject wybuch;
	[HideInInspector]
	public Vector3 cel;
	[HideInInspector]
	public float obrazenia;

	private bool spr;
	
	public virtual IEnumerator Start()
	{
		Vector3 obrot = transform.rotation.eulerAngles;
		// Degrees per fixed step fall as distance grows: at 8.54 units each step turns 1 degree,
		// so the 60-degree turn takes 60 steps.
		float zmiana = 8.54f / Vector2.Distance(transform.position, cel);
		float i = obrot.y;
		while (i < obrot.y + 60) {
			transform.rotation = Quaternion.Euler(obrot.x, i, obrot.z);
			yield return new WaitForFixedUpdate();
			i += zmiana;
		}
		spr = true;
		((CircleCollider2D)GetComponent(typeof(CircleCollider2D))).enabled = true;
		if (wybuch) {
			Wybuch();
		}
		yield return new WaitForSeconds(czas);
		Destroy(gameObject);
	}
	
	public virtual void FixedUpdate()
	{
		if (!spr) {
			transform.position = transform.position + transform.forward * predkosc;
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Only one-character tags other than the stone's own take damage, reduced by 4 per unit
		// from the centre: 30 at distance 1.5 leaves 24.
		if (other.tag.Length == 1 && tag != other.tag) {
			((Dane)other.GetComponent(typeof(Dane))).Zaatakowano(obrazenia - Vector2.Distance(other.transform.position, transform.position) * 4);
		}
	}
	
	public virtual void Wybuch()
	{
		GameObject w = (GameObject)Instantiate(wybuch, transform.position, Quaternion.identity);
		w.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		w.GetComponent<AudioSource>().volume = 1 - Vector2.Distance(Panel.kamera.position + new Vector3(0, 8), transform.position) / 15;
		w.GetComponent<AudioSource>().Play();
	}
	
	public virtual void Aplikuj(float obr, Vector3 ce)
	{
		obrazenia = obr;
		cel = ce;
	}
}
