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
		// A projectile with exactly one child uses the first child for aiming; otherwise the whole
		// object is rotated in 2D.
		if (transform.childCount == 1) {
			StartCoroutine(Namierzanie());
		}
		else {
			StartCoroutine(Obrot());
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// Only the assigned target takes damage; other colliders crossed on the way are ignored.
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
				// The 0.4 z offset keeps the projectile slightly in front of the target while
				// chasing it.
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
			// Atan2 of a zero vector gives no useful heading, so rotation is skipped when already
			// on the target.
			if (look != Vector3.zero) {
				float angle = Mathf.Atan2(look.y, look.x) * Mathf.Rad2Deg;
				transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
			}
			if (cel) {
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
		// The step is inversely proportional to target distance, so farther targets get a slower
		// pitch change and a longer flight; at distance 8.54 the angle rises 1 degree per physics
		// step, taking 60 steps.
		float zmiana = 8.54f / Vector2.Distance(transform.position, cel);
		float i = obrot.y;
		while (i < obrot.y + 60) {
			transform.rotation = Quaternion.Euler(obrot.x, i, obrot.z);
			yield return new WaitForFixedUpdate();
			i += zmiana;
		}
		// Setting spr stops FixedUpdate moving the shell, so it stays where the 60-degree sweep
		// ends.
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
		// Only objects whose tag is one character long and differs from this shell's tag are
		// damaged.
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
[System.Serializable]
public class PoszukujWroga : MonoBehaviour
{
	[HideInInspector]
	public AI ai;
	[HideInInspector]
	public int wartosc;

	private Transform najblizszyCel;
	private List<Transform> wrogowie;
	
	public PoszukujWroga()
	{
		wrogowie = new List<Transform>();
	}
	
	public virtual void Start()
	{
		ai = (AI)transform.GetComponentInParent(typeof(AI));
		StartCoroutine(Oblicz());
	}
	
	public virtual void Update()
	{
		if (wartosc > 0) {
			wartosc--;
		}
	}
	
	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		// The first character of a collider's name is compared with the unit's alliance to decide
		// whether it is an enemy.
		if (other.name.Substring(0, 1) != ai.sojusz) {
			wrogowie.Add(other.transform);
		}
	}
	
	public virtual IEnumerator Oblicz()
	{
		while (true)
		{
			float czas = 0.75f;
			if (wartosc == 0 && wrogowie.Count > 0) {
				float odleglosc = 100;
				foreach (Transform other in wrogowie)
				{
					if (!(other)) {
						// Removing an entry ends the foreach, so the scan is cut short and retried
						// after 0.1 seconds instead of 0.75.
						wrogowie.Remove(other);
						czas = 0.1f;
						break;
					}
					{
						float dystans = Vector3.Distance(other.position, transform.position);
						if (dystans < odleglosc) {
							odleglosc = dystans;
							najblizszyCel = other;
						}
					}
				}
				if (!ai.ruch) {
					ai.ruch = true;
					ai.model.Play("Szkielet|walk");
				}
				if (najblizszyCel) {
					ai.cel = najblizszyCel;
				}
			}
			yield return new WaitForSeconds(czas);
		}
	}
}
[System.Serializable]
public class Robotnik : MonoBehaviour
{
	public virtual void Start()
	{}
	
	public virtual void Update()
	{}
}
[System.Serializable]
public class RzucanieEfektow : MonoBehaviour
{
	public GameObject efekt;

	private AI ai;
	
	public virtual void Start()
	{
		ai = (AI)transform.GetComponentInParent(typeof(AI));
		StartCoroutine(Spr());
	}
	
	public virtual IEnumerator Spr()
	{
		yield return new WaitForSeconds(1f);
		while (true) {
			if (ai.nastepnyAtak && RzucEfekt(ai.cel)) {
				// After a successful cast the next attempt waits 10 seconds.
				yield return new WaitForSeconds(10f);
			}
			yield return new WaitForSeconds(0.06f);
		}
	}
	
	public virtual bool RzucEfekt(Transform cel)
	{
		bool efekt;
		// Targets whose name has "B" as its third character never receive the effect.
		if (!cel || cel.name.Substring(2, 1) == "B") {
			efekt = false;
		}
		else {
			GameObject e = (GameObject)Instantiate(this.efekt, Vector2.zero, Quaternion.Euler(-90, 0, 0));
			e.transform.parent = cel;
			e.transform.localPosition = new Vector3(0, 0, 1.2f);
			efekt = true;
		}
		return efekt;
	}
}
