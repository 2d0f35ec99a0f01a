/*
 * Runs the training panel for the building held in Panel.wlasciciel, with one button slot per
 * child of this object. Start sizes the per-slot arrays from the child count, locks slots whose
 * stanRozbudowy entries are below 1, marks unlocked slots whose child name starts with "1" as
 * upgrade slots, and rebuilds the counters from the building's queue. A mouse click in the bottom
 * sixth of the screen is mapped to a slot by its viewport x, and Sprawdz then charges the cost and
 * either queues training or starts the upgrade. A click higher up destroys the panel, and
 * OnDestroy removes every created text and clears panel.ogranicz.
 */
using System;
using System.Collections.Generic;
using System.Text;using System.Linq;using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SzkolenieJednostek : MonoBehaviour
{
	[HideInInspector]
	public GameObject tekst;

	public Vector3[] koszt;

	[HideInInspector]
	public int id;

	[HideInInspector]
	public int[] ilosc;

	[HideInInspector]
	public bool[] rodzajPola;

	[HideInInspector]
	public Text[] teksty;

	private bool[] blokada;

	private Panel panel;

	public virtual void Start()
	{
		// teksty gets one extra entry at index id, which holds the shared progress text that
		// PostepTekst writes.
		id = this.transform.childCount;
		ilosc = new int[id];
		teksty = new Text[id + 1];
		blokada = new bool[id];
		tekst = GameObject.Find("CanvasSkalowanieStatic/Mieso");
		panel = (Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel));
		// Stays true while the panel exists and is set back to false in OnDestroy.
		panel.ogranicz = true;
		Budynek budynek = (Budynek)Panel.wlasciciel.GetComponent(typeof(Budynek));
		budynek.zdolnosc = this;
		int[] stanRozbudowy1 = ((Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent(typeof(Surowce))).stanRozbudowy;
		string nazwa = this.transform.name.Substring(9);
		if (nazwa == "Koszary(Clone)")
		{
			// A slot whose prerequisite entry is below 1 is locked; for example, slot 3 needs both
			// entry 2 and entry 0 to be at least 1.
			if (stanRozbudowy1[1] < 1)
			{
				Blokuj(1);
			}
			if (stanRozbudowy1[0] < 1)
			{
				Blokuj(2);
			}
			if (stanRozbudowy1[2] < 1 || stanRozbudowy1[0] < 1)
			{
				Blokuj(3);
			}
		}
		else if (nazwa == "Warsztat(Clone)")
		{
			if (stanRozbudowy1[2] < 1 || stanRozbudowy1[0] < 1)
			{
				Blokuj(1);
			}
		}
		System.Collections.Generic.List<Vector3> Kolejka = budynek.kolejka;

		rodzajPola = new bool[id];
		int i;
		for (i = 0; i < id; i++)
		{
			// A locked slot is never an upgrade slot, even when its child name starts with "1".
			if (!blokada[i] && this.transform.GetChild(i).name.Substring(0, 1) == "1")
			{
				rodzajPola[i] = true;
			}
		}

		// The x of each queue entry is a slot index, and each entry adds one to that slot's
		// counter; x values 0, 0, 2 give ilosc[0] = 2 and ilosc[2] = 1.
		foreach (Vector3 e in Kolejka)
		{
			// Casting a Unity object to bool gives false when it is null or destroyed, so a slot's
			// text is created only on first use.
			if (!(bool)teksty[(int)e.x])
			{
				TworzenieTekstu((int)e.x);
			}
			UaktualnijTekst((int)e.x, 1);
		}			
	}

	public virtual void Blokuj(int i)
	{
		blokada[i] = true;
		// Removing the Image hides the slot's button, and the blokada flag makes the hit tests
		// skip it.
		Destroy((UnityEngine.UI.Image)this.transform.GetChild(i).GetComponent(typeof(UnityEngine.UI.Image)));
	}

	public virtual void Update()
	{
		Myszka();
	}

	public virtual void Dotyk()
	{
		if (Input.touchCount > 0)
		{
			Vector2 position = Input.GetTouch(0).position;
			Vector3 viewportPoint;
			// Returns for a touch above the bottom sixth of the screen; with no touch at all, the
			// panel is destroyed.
			if (position.y - Screen.height / 6 >= 0)
			{
				return;
			}
			viewportPoint = Camera.main.ScreenToViewportPoint(position);

			float x;
			// Slots are 0.08 wide, starting at viewport x 0.205 and spaced 0.089 apart, so the
			// 0.009 gaps between them hit nothing.
			x = 0.205f;
			int i = 0;
			for (; i < this.id; i++)
			{
				if (!blokada[i] && !(viewportPoint.x < x) && !(viewportPoint.x >= x + 0.08f))
				{
					Sprawdz(i);
					break;
				}
				x += 0.089f;
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}

	public virtual void Myszka()
	{
		if (Input.GetMouseButtonDown(0))
		{
			// Screen.height / 6 is integer division, so on a 1080 pixel screen a click at y 180 or
			// above closes the panel.
			if (Input.mousePosition.y - Screen.height / 6 >= 0)
			{
				Destroy(this.gameObject);
				return;
			}
			Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
			float x;
			// Locked slots still advance x; at viewport x 0.30, slot 0's [0.205, 0.285) misses and
			// slot 1's [0.294, 0.374) matches.
			x = 0.205f;
			int i = 0;
			for (; i < this.id; i++)
			{
				if (!blokada[i] && !(viewportPoint.x < x) && !(viewportPoint.x >= x + 0.08f))
				{
					Sprawdz(i);
					break;
				}
				x += 0.089f;
			}
		}
	}

	public virtual void Sprawdz(int q)
	{
		Surowce surowce = (Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent(typeof(Surowce));
		// Gold, lumber and food are checked in that order, and the first to fail reports its
		// shortfall; for example, gold 50 against a cost of 80 shows "Not enough gold!(30G)".
		if (!(surowce.surowiec[0] - this.koszt[q].x < 0))
		{
			if (!(surowce.surowiec[1] - this.koszt[q].y < 0))
			{
				// Food passes only while current food plus the slot's z cost stays at or below the
				// maximum.
				if (!(surowce.zywnoscMaksymalna < surowce.zywnosc + this.koszt[q].z))
				{
					// An upgrade that has to wait for the queue takes nothing.
					if (!this.rodzajPola[q] || ((Budynek)Panel.wlasciciel.GetComponent(typeof(Budynek))).kolejka.Count == 0)
					{
						// Negative amounts subtract the gold and lumber costs, while food is
						// raised by the z cost.
						surowce.StanSurowca(0, (int)-this.koszt[q].x);
						surowce.StanSurowca(1, (int)-this.koszt[q].y);
						surowce.StanZywnosc((int)this.koszt[q].z);
					}
					if (!this.rodzajPola[q])
					{
						if (!(bool)this.teksty[q])
						{
							TworzenieTekstu(q);
						}
						// The queue entry stores q in x, which is the value Start reads back to
						// rebuild the counters.
						UaktualnijTekst(q, 1);
						((Budynek)Panel.wlasciciel.GetComponent(typeof(Budynek))).RozpocznijSzkolenie(new Vector3((float)q, (float)0, (float)0));
					}
					else
					{
						// An upgrade starts only while the training queue is empty, and the panel
						// then closes.
						if (((Budynek)Panel.wlasciciel.GetComponent(typeof(Budynek))).kolejka.Count == 0)
						{
							((BudowlaModernizacja)Panel.wlasciciel.GetComponent(typeof(BudowlaModernizacja))).RozpocznijModernizacje();
							Destroy(this.gameObject);
						}
						else
						{
							panel.Komunikat("Wait");
						}
					}
				}
				else
				{
					panel.Komunikat("Not enough food!(" + (-surowce.zywnoscMaksymalna + surowce.zywnosc + this.koszt[q].z) + ")");
				}
			}
			else
			{
				panel.Komunikat("Not enough lumber!(" + (-surowce.surowiec[1] + this.koszt[q].y) + ")");
			}
		}
		else
		{
			panel.Komunikat("Not enough gold!(" + (-surowce.surowiec[0] + this.koszt[q].x) + "G)");
		}
	}

	public virtual void PostepTekst(int wartosc)
	{
		// The progress value goes into the extra entry at index id, not into any slot's counter.
		teksty[id].text = string.Empty + wartosc;
	}

	public virtual void UaktualnijTekst(int q, int wartosc)
	{
		ilosc[q] = ilosc[q] + wartosc;
		teksty[q].text = string.Empty + ilosc[q];
	}

	public virtual void TworzenieTekstu(int q)
	{
		Transform transform = ((GameObject)Instantiate(this.tekst, (Vector3)Vector2.zero, Quaternion.identity)).transform;
		transform.SetParent(this.transform.parent);
		// Counter x is -290 + 113q, so q = 2 gives -64. The progress text is created once, 36
		// units left of and 29 units above the first counter that gets a text.
		transform.localPosition = new Vector2((float)(-290 + 113 * q), (float)(-330));
		this.teksty[q] = (Text)transform.GetComponent(typeof(Text));
		if (!(bool)this.teksty[this.id])
		{
			transform = ((GameObject)Instantiate(this.tekst, (Vector3)Vector2.zero, Quaternion.identity)).transform;
			transform.SetParent(this.transform.parent);
			transform.localPosition = new Vector2((float)(-326 + 113 * q), (float)(-301));
			this.teksty[this.id] = (Text)transform.GetComponent(typeof(Text));
		}
	}

	public virtual void OnDestroy()
	{
		// The bound includes index id, so the shared progress text is destroyed too.
		for (int i = 0; i <= id; i++)
		{
			if ((bool)teksty[i])
			{
				Destroy(teksty[i].gameObject);
			}
		}
		panel.ogranicz = false;
	}
}
