/*
 * Moves a unit along a path by shifting the marker cel. When the unit's trigger touches cel, cel
 * jumps to the next waypoint, or the unit stops once the path is used up. Leaving cel switches the
 * unit to walking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;using UnityEngine;

[System.Serializable]
public class ZnajdzCel : MonoBehaviour
{
	[HideInInspector]
	public Transform cel;

	private AI ai;

	private Vector2[] droga;

	private int liczba;

	public virtual IEnumerator Start()
	{
		ai = (AI)this.transform.parent.GetComponent(typeof(AI));
		droga = new Vector2[0];
		// Waits a frame so cel is assigned before it is moved onto the unit; an order given
		// meanwhile (a flier gets its path at once) stands.
		yield return new WaitForEndOfFrame();
		if (!ai.ruch)
			cel.position = this.transform.position;
	}

	public virtual Transform Ustaw()
	{
		cel.position = this.transform.position;
		return cel;
	}

	public virtual void OnTriggerEnter2D(Collider2D other)
	{
		if (other.transform == cel)
		{
			if (this.liczba < this.droga.Length)
			{
				cel.position = droga[liczba];
				liczba += 1;
			}
			else
			{
				Zatrzymaj();
			}
		}
	}

	public virtual void Zatrzymaj()
	{
		ai.ruch = false;
		ai.model.Play("Szkielet|stand");
	}

	public virtual void OnTriggerExit2D(Collider2D other)
	{
		if (other.transform == cel)
		{
			ai.ruch = true;
			ai.model.Play("Szkielet|walk");
		}
	}

	public virtual void Sciezka(Vector2[] sciezki, int i)
	{
		this.droga = new Vector2[i];
		int j = 0;
		for (; j < i; j++)
		{
			if (sciezki[j] != Vector2.zero)
			{
				droga[j] = sciezki[j];
			}
		}
		// The unit heads for droga[0] first; with 3 points, each arrival advances liczba to 2 and
		// then 3, and the third arrival calls Zatrzymaj.
		cel.position = droga[0];
		ai.ruch = true;
		ai.cel = cel;
		this.liczba = 1;
	}
}
