/*
 * Holds one side's resources, food and owned buildings, and mirrors them into UI texts. surText
 * entries 0 and 1 show the two resources and entry 2 shows food as used over maximum. Losing the
 * last building ends the game under this object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class Surowce : MonoBehaviour
{

	public Text[] surText;

	public int[] surowiec;

	[HideInInspector]
	public float mnoznik;

	[HideInInspector]
	public List<GameObject> posiadaneBudynki = new List<GameObject>();

	[HideInInspector]
	public List<GameObject> posiadaneBudynkiSurowce = new List<GameObject>();

	public int[] stanRozbudowy;

	[HideInInspector]
	public int zywnosc;

	[HideInInspector]
	[Range(0,70)]
	public int zywnoscMaksymalna;

	[HideInInspector]
	public int zywnoscUkryta;

	public virtual void Start()
	{

		surowiec = new int[2];

		surowiec[0] = 500;

		surowiec[1] = 150;

		StanZywnosc(5);

		stanRozbudowy = new int[5];

		// mnoznik scales every resource change, gains and costs alike, and a zero value is raised
		// to 1.
		if (mnoznik == 0)
		{

			mnoznik += 1;
		}
	}

	public virtual void StanSurowca(int i, int wartosc)
	{

		// With mnoznik 1.5, a wartosc of -100 takes 500 to 350; the cast truncates toward zero.
		surowiec[i] = (int)(surowiec[i] + wartosc * mnoznik);

		if (surText.Length > 0) surText[i].text = string.Empty + surowiec[i];
	}

	public virtual void StanZywnosc(int wartosc)
	{

		zywnosc += wartosc;

		if (surText.Length > 0) surText[2].text = zywnosc + "/" + zywnoscMaksymalna;
	}

	public virtual void StanMaksymalnaZywnosc(int wartosc)
	{

		zywnoscUkryta += wartosc;

		zywnoscMaksymalna = zywnoscUkryta;

		if (surText.Length > 0)
		{

			surText[2].text = zywnosc + "/" + zywnoscMaksymalna;

			// The food text turns red while used food exceeds the cap and goes back to white once
			// it fits.
			if (zywnoscMaksymalna < zywnosc)
			{

				surText[2].color = Color.red;
			}
			else if (surText[2].color == Color.red)
			{

				surText[2].color = Color.white;
			}
		}
	}

	public virtual void DodajBudynek(GameObject budynek)
	{

		posiadaneBudynki.Add(budynek);

		// A fourth name character other than "0" marks the buildings that take in resources ("3"
		// all, "2" lumber); names need at least four characters.
		if (budynek.name.Substring(3,1) != "0") posiadaneBudynkiSurowce.Add(budynek);
	}

	public virtual void PosiadaneBudynki(GameObject budynek)
	{

		// The building is removed before the count is checked, so losing the last one triggers the
		// end.
		posiadaneBudynki.Remove(budynek);

		if (posiadaneBudynki.Count == 0) ((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel))).ZakonczenieRozgrywki(name);

		if (budynek.name.Substring(3,1) != "0") posiadaneBudynkiSurowce.Remove(budynek);
	}
}
