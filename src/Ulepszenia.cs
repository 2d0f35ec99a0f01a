/*
 * Runs an upgrade menu for the building in Panel.wlasciciel. On start it becomes that building's
 * zdolnosc2, sets the panel's ogranicz flag and, through Odswiez, leaves clickable only the next
 * level button of each of two upgrade tracks read from stanRozbudowy. Each frame, Update runs
 * Myszka: a left click in the bottom sixth of the screen picks a button column, and a click above
 * it closes the menu. A chosen upgrade costs gold and lumber and is passed to the building's
 * RozpocznijUlepszenie. Progress is shown in a cloned text through PostepTekst, and destroying the
 * menu removes that text and clears ogranicz.
 */
using System;
using System.Text;using System.Linq;using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Ulepszenia : MonoBehaviour
{
	public Vector2[] koszt;

	[HideInInspector]
	public int id;

	[HideInInspector]
	public Text tekst;

	private bool[] blokada;

	private Budynek budynek;

	private Panel panel;

	public virtual void Start()
	{
		id = this.transform.childCount;
		// The extra slot at index id records whether the progress text has already been created.
		blokada = new bool[id + 1];
		tekst = (Text)GameObject.Find("CanvasSkalowanieStatic/Mieso").GetComponent(typeof(Text));
		panel = (Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel));
		panel.ogranicz = true;
		budynek = (Budynek)Panel.wlasciciel.GetComponent(typeof(Budynek));
		budynek.zdolnosc2 = this;
		Odswiez();
	}

	/// <summary>
	/// Rebuilds which buttons are clickable from the current upgrade levels; for example, levels 1
	/// and 0 give poziom0 1 and poziom1 3, so children 1 and 3 are enabled and the other four are
	/// locked.
	/// </summary>
	public virtual void Odswiez()
	{
		int[] stanRozbudowy1 = ((Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent(typeof(Surowce))).stanRozbudowy;
		int poziom0 = stanRozbudowy1[3];
		// Both upgrade tracks share one strip: track 3 uses children 0-2 and track 4 children 3-5;
		// level 3 hides the whole track.
		int poziom1 = stanRozbudowy1[4] + 3;
		for (int i = 0; i < this.id; i++)
		{
			if (i == poziom0 && poziom0 != 3 || i == poziom1 && poziom1 != 6)
			{
				((UnityEngine.UI.Image)this.transform.GetChild(i).GetComponent(typeof(UnityEngine.UI.Image))).enabled = true;
				blokada[i] = false;
			}
			else
			{
				Blokuj(i);
			}
		}
		// In Start this always creates the text, because blokada[id] begins false.
		if (!blokada[id])
		{
			TworzenieTekstu();
		}
	}

	/// <summary>
	/// Only disables the Image rather than destroying it, so Odswiez can enable the same button
	/// again.
	/// </summary>
	public virtual void Blokuj(int i)
	{
		blokada[i] = true;
		((UnityEngine.UI.Image)this.transform.GetChild(i).GetComponent(typeof(UnityEngine.UI.Image))).enabled = false;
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
			if (position.y - Screen.height / 6 >= 0)
			{
				return;
			}
			viewportPoint = Camera.main.ScreenToViewportPoint(position);

			float x;
			x = 0.205f;
			int i = 0;
			for (; i < this.id; i++)
			{
				if (!blokada[i] && !(viewportPoint.x < x) && !(viewportPoint.x >= x + 0.08f))
				{
					Sprawdz(i);
					break;
				}
				// Three buttons share each 0.089 column, so x moves only after every third slot.
				if (i % 3 == 2)
				{
					x += 0.089f;
				}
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
			if (Input.mousePosition.y - Screen.height / 6 >= 0)
			{
				Destroy(this.gameObject);
				return;
			}
			Vector3 viewportPoint = Camera.main.ScreenToViewportPoint(Input.mousePosition);
			float x;
			x = 0.205f;
			int i = 0;
			// Slots 0 to 2 all test viewport x 0.205 to 0.285 and slots 3 to 5 test 0.294 to
			// 0.374; only the unlocked slot of each column can match.
			for (; i < this.id; i++)
			{
				if (!blokada[i] && !(viewportPoint.x < x) && !(viewportPoint.x >= x + 0.08f))
				{
					Sprawdz(i);
					break;
				}
				if (i % 3 == 2)
				{
					x += 0.089f;
				}
			}
		}
	}

	public virtual void Sprawdz(int q)
	{
		Surowce surowce = (Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent(typeof(Surowce));
		// Only one upgrade can run at a time per building.
		if (!budynek.spr)
		{
			// Costs are x gold and y lumber only; unlike unit training there is no food check.
			if (!(surowce.surowiec[0] - this.koszt[q].x < 0))
			{
				if (!(surowce.surowiec[1] - this.koszt[q].y < 0))
				{
					surowce.StanSurowca(0, (int)-this.koszt[q].x);
					surowce.StanSurowca(1, (int)-this.koszt[q].y);
					if (!this.blokada[id])
					{
						TworzenieTekstu();
					}
					budynek.RozpocznijUlepszenie(q);
				}
				else
				{
					panel.Komunikat("Not enough lumber!(" + (-surowce.surowiec[1] + this.koszt[q].y) + ")");
				}
			}
			else
			{
				// The message shows the shortfall: with 50 gold and a cost of 80 it reads "Not
				// enough gold!(30G)".
				panel.Komunikat("Not enough gold!(" + (-surowce.surowiec[0] + this.koszt[q].x) + "G)");
			}
		}
		else
		{
			panel.Komunikat("Wait!");
		}
	}

	/// <summary>
	/// Writes into whatever tekst points to, which is the clone once TworzenieTekstu has run.
	/// </summary>
	public virtual void PostepTekst(int wartosc)
	{
		tekst.text = string.Empty + wartosc;
	}

	public virtual void TworzenieTekstu()
	{
		// Marks the text as created so later calls do not clone it again.
		this.blokada[id] = true;
		// The first call clones the text found in Start, then tekst points at the clone, so later
		// writes and OnDestroy act on the clone.
		Transform transform = ((GameObject)Instantiate(this.tekst.gameObject, (Vector3)Vector2.zero, Quaternion.identity)).transform;
		transform.SetParent(this.transform.parent);
		tekst = (Text)transform.GetComponent(typeof(Text));
		tekst.text = string.Empty;
	}

	public virtual void OnDestroy()
	{
		Destroy(tekst.gameObject);
		panel.ogranicz = false;
	}
}
