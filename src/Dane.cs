/*
 * Holds an object's health and armour, applies incoming damage, and can show a Panel health bar
 * that follows the object and changes colour with remaining health. The third character of the
 * name picks the path: B marks buildings, J marks units that widen their enemy search when hit,
 * and H marks units whose own model becomes the corpse. On death, the SI and Surowce components
 * found under the Surowce object by this object's tag are updated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable()]
public class Dane : MonoBehaviour
{
	public float zdrowie;
	public float pancerz;
	public float wielkoscPaska;
	[HideInInspector()]
	public int kolejkaMiejsce = 0;
	[HideInInspector()]
	public int kolejkaWartosc = 0;
	[HideInInspector()]
	public Image pasekZdrowia = null;
	/// <summary>
	/// Whole-number copy of the starting health, used as the bar's full value.
	/// </summary>
	private int maksymalneZdrowie = 0;
	/// <summary>
	/// Set while Szukaj runs, so repeated hits do not start overlapping searches.
	/// </summary>
	private bool spr = false;
	/// <summary>
	/// Prevents a second death once health has reached zero.
	/// </summary>
	private bool zakonczono = false;
	public virtual void Start()
	{
		maksymalneZdrowie = (int)zdrowie;
		// As StanPaska.Wlacz: the player's own get a bar at once, others when seen (Dostrzezony).
		if (StanPaska.spr && name.Substring(0, 1) == "1")
		{
			PokazStatus((Panel)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Panel)));
		}
	}

	public virtual void PokazStatus(Panel panel)
	{
		pasekZdrowia = panel.PasekStanuZdrowia();
		pasekZdrowia.enabled = true;
		StartCoroutine(OdswiezanieStatusu());
	}

	public virtual IEnumerator OdswiezanieStatusu()
	{
		RectTransform obrazek = pasekZdrowia.rectTransform;
		// Bar depth shifts with its width: 0.75 gives -1.2, and 0.45 gives -1.1.
		float z = -1.2f + (0.75f - wielkoscPaska) / 3;
		Vector2 rozmiar = obrazek.sizeDelta;
		rozmiar.x = wielkoscPaska;
		obrazek.sizeDelta = rozmiar;
		// Follows the object every frame until the bar image is destroyed, as OnDestroy does.
		while ((bool)pasekZdrowia)
		{
			Vector3 pozycja = transform.position;
			obrazek.position = new Vector3(pozycja.x, pozycja.y, z);
			yield return new WaitForEndOfFrame();
		}
	}

	public virtual void UaktualnijStatus()
	{
		RectTransform obrazek = pasekZdrowia.rectTransform;
		// Width and colour come from the health ratio: 50 of 100 gives half width and colour (0.5,
		// 0.5, 0). Full health is green and near zero is red.
		float z = zdrowie / maksymalneZdrowie;
		Vector3 skala = obrazek.localScale;
		skala.x = z;
		obrazek.localScale = skala;
		pasekZdrowia.color = new Color((1 - z), z, 0, 1);
	}

	public virtual void Zaatakowano(float dmg)
	{
		if (!zakonczono)
		{
			// Armour reduces damage hyperbolically: 100 armour halves it, so 30 damage removes 15.
			// The result is rounded to a whole number.
			zdrowie = zdrowie - Mathf.Round(dmg * (1 - pancerz / (pancerz + 100)));
			if (!(zdrowie > 0))
			{
				zakonczono = true;
				if (name.Substring(2, 1) != "B")
					ZniszczJednostka();
				else
					ZniszczBudynek();
			}
			else if (!spr && name.Substring(2, 1) == "J")
			{
				StartCoroutine(Szukaj());
			}
			if ((bool)pasekZdrowia)
				UaktualnijStatus();
		}
	}

	public virtual IEnumerator Szukaj()
	{
		//Jeżeli stoi w miejscu i jego celem jest neutralny obiekt
		AI ai = (AI)GetComponent(typeof(AI));
		if (!ai.ruch && ai.cel.tag == "Neutralne")
		{
			spr = true;
			CircleCollider2D kolider = (CircleCollider2D)transform.Find("PoszukujWroga").GetComponent(typeof(CircleCollider2D));
			//Zwiększa na czas szukania
			kolider.radius = kolider.radius * 2;
			int j = 0;
			while (j < 90)
			{
				if (ai.cel.tag != "Neutralne")
				{
					break;
				}
				yield return new WaitForEndOfFrame();
				j = j + 1;
			}
			// If the target is still neutral after 90 frames, the AI's move marker shifts by -1 or
			// 0 on each axis, because integer Random.Range excludes its upper bound. This happens
			// only when Siatka.KonkretnaPozycja returns false for that spot.
			if (j == 90)
			{
				Vector3 nowaPozycja = transform.position + new Vector3(Random.Range(-1, 1), Random.Range(-1, 1));
				if (!((Siatka)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Siatka))).KonkretnaPozycja(nowaPozycja))
					ai.znajdzCel.cel.position = nowaPozycja;
			}
			kolider.radius = kolider.radius / 2;
			spr = false;
		}
	}

	public virtual void ZniszczJednostka()
	{
		if (tag != "1" && tag != "0")
		{
			// Only owners other than tags 1 and 0 have a controller. The unit's queue slot gets
			// its value back, and a value of 0 marks a worker rather than a soldier.
			SI controller = (SI)GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag).GetComponent(typeof(SI));
			controller.kolejkaJednostki[kolejkaMiejsce] = kolejkaWartosc;
			if (kolejkaWartosc == 0)
				controller.listaRobotnikow.Remove(gameObject);
			else
				controller.ZwolnijZolnierz(gameObject);
		}
		Transform modelNaCzesci = transform.Find("Model");
		// Units marked H keep their model as the corpse. Others move the model under a new trup
		// object placed 0.15 behind them.
		if (name.Substring(2, 1) == "H")
		{
			modelNaCzesci.parent = null;
			modelNaCzesci.gameObject.AddComponent(typeof(Zwloki));
		}
		else
		{
			GameObject trupek = (GameObject)Object.Instantiate(Zasoby.trup, transform.position + transform.right * -0.15f, transform.rotation);
			modelNaCzesci.parent = trupek.transform;
			trupek.name = modelNaCzesci.name;
			((Zwloki)trupek.GetComponent(typeof(Zwloki))).enabled = true;
		}
		AI ai = (AI)GetComponent(typeof(AI));
		ai.model.Play("Szkielet|death");
		// The AI's target marker object is removed together with the unit.
		Object.Destroy(ai.znajdzCel.cel.gameObject);
		Object.Destroy(gameObject);
	}

	public virtual void ZniszczBudynek()
	{
		Transform budyneczki = GameObject.FindGameObjectWithTag("Surowce").transform.Find(tag);
		// Owners other than tag 1 get their building queue slot restored and an alarm at this
		// position. Every owner's Surowce is told through PosiadaneBudynki.
		if (tag != "1")
		{
			((SI)budyneczki.GetComponent(typeof(SI))).kolejkaBudynki[kolejkaMiejsce] = kolejkaWartosc;
			((SI)budyneczki.GetComponent(typeof(SI))).Alarm(transform.position);
		}
		((Surowce)budyneczki.GetComponent(typeof(Surowce))).PosiadaneBudynki(gameObject);
		Object.Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		if ((bool)pasekZdrowia)
			Object.Destroy(pasekZdrowia.rectTransform.gameObject);
	}
}
