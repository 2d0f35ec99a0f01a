/*
 * Counts how many observers currently see this object. The first sighting moves the models to
 * layer 0, resumes the AI's map state and, for units, animates the AI marker. Losing the last
 * observer destroys the marker and moves the models to layer 14 if the marker exists. When
 * StanPaska.spr is set, the health bar is shown on first sighting and dropped when the last
 * observer leaves.
 */
using UnityEngine;
using System.Collections;

[System.Serializable()]
public class Dostrzezony : MonoBehaviour
{
	[HideInInspector()]
	public GameObject[] model;
	private AI ai = null;
	[HideInInspector()]
	public int ilosc = 0;
	private bool spr = false;
	public virtual void Start()
	{
		ai = (AI)GetComponent(typeof(AI));
	}

	public virtual IEnumerator Rozpocznij()
	{
		spr = true;
		for (int i = 0; i < model.Length; i++)
			model[i].layer = 0;
		ai.MapkaWznow();
		yield return new WaitForEndOfFrame();
		if ((bool)ai.znacznik && name.Substring(2, 1) == "J")
		{
			// The marker jumps to ten times its scale, then shrinks by a tenth of the original
			// each frame: scale 2 becomes 20 and is back to 2 after 90 frames. The loop stops
			// early if the marker is destroyed.
			float j = ai.znacznik.localScale.x / 10;
			ai.znacznik.localScale = new Vector2(j * 100, j * 100);
			for (int i = 0; i < 90; i++)
			{
				if (!(bool)ai.znacznik)
				{
					break;
				}
				ai.znacznik.localScale = ai.znacznik.localScale - new Vector3(j, j);
				yield return new WaitForEndOfFrame();
			}
		}
		spr = false;
	}

	public virtual void Dodaj()
	{
		// Only the first observer starts the reveal, and not while a previous reveal is still
		// running.
		if (ilosc == 0 && (bool)ai && !(bool)ai.znacznik && !spr)
		{
			StartCoroutine(Rozpocznij());
		}
		if (StanPaska.spr && ilosc == 0)
		{
			((Dane)GetComponent(typeof(Dane))).PokazStatus((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel)));
		}
		ilosc++;
	}

	public virtual void Odejmij()
	{
		ilosc--;
		if (ilosc == 0 && (bool)ai && (bool)ai.znacznik)
		{
			Object.Destroy(ai.znacznik.gameObject);
			for (int i = 0; i < model.Length; i++)
				model[i].layer = 14;
		}
		// Calls Dane.OnDestroy directly only to remove the health bar; the object itself stays.
		if (StanPaska.spr && ilosc == 0)
		{
			((Dane)GetComponent(typeof(Dane))).OnDestroy();
		}
	}
}
