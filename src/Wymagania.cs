/*
 * Checks a unit's cost against the Surowce child named nazwa and deducts it when gold, lumber and
 * food all pass. Only rasa 1 reads a cost table; any other rasa leaves the cost at zero, which
 * succeeds unless food is already above its maximum.
 */
using System;
using System.Text;using System.Linq;using UnityEngine;

[System.Serializable]
public class Wymagania : MonoBehaviour
{
	public GameObject[] jednostkaLudzie;

	public float[] czasBudowyLudzie;

	public Vector3[] kosztJednostkiLudzie;

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual bool SzkolJednostke(int rasa, int id, string nazwa)
	{
		Vector3 koszt = new Vector3();
		if (rasa == 1)
		{
			koszt = this.kosztJednostkiLudzie[id];
		}

		Surowce surowce = (Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find(nazwa).GetComponent(typeof(Surowce));
		int succes = 0;
		if (!(surowce.surowiec[0] - koszt.x < 0))
		{
			if (!(surowce.surowiec[1] - koszt.y < 0))
			{
				if (!(surowce.zywnoscMaksymalna < surowce.zywnosc + koszt.z))
				{
					// The subtraction is done in float and then truncated to int.
					surowce.surowiec[0] = (int)(surowce.surowiec[0] - koszt.x);
					surowce.surowiec[1] = (int)(surowce.surowiec[1] - koszt.y);
					surowce.zywnosc = (int)(surowce.zywnosc + koszt.z);
					succes = 1;
				}
			}
		}
		return succes != 0;
	}
}
