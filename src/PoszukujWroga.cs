/*
 * Remembers each collider entering its trigger whose name starts with a character other than the
 * parent AI's sojusz. Every 0.75 s, while wartosc is 0, it aims the AI at the nearest of them and
 * starts its walk if it was still. Update counts wartosc down by one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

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
						// Removing ends the foreach, so one destroyed entry goes per pass and the
						// next pass comes after 0.1 s.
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
