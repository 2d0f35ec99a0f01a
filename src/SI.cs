/*
 * Drives one side automatically. Start finds the town hall, the map targets and the rally point,
 * reads building and unit costs from the first worker's ability window, then launches five
 * coroutines that run from then on. Rozbudowa and Szkolenie take kolejkaBudynki and
 * kolejkaJednostki front to back, spend from the shared Surowce component and mark each started
 * entry -1, while Ulepszenie buys smithy upgrades on a timer. OrganizujPrace sends idle workers to
 * the mine or to trees, balancing two counters. Armia gathers soldiers and, at seven or more,
 * sends them through Wyprawa to a random map position, and Alarm with Odwrot pulls the whole army
 * to a threatened spot and pauses both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class SI : MonoBehaviour
{
	/// <summary>
	/// Building ids to construct, taken front to back; an entry below zero is skipped, and
	/// Rozbudowa sets an entry to -1 once its building is placed.
	/// </summary>
	public int[] kolejkaBudynki;

	/// <summary>
	/// Unit ids to train, read the same way by Szkolenie; each id indexes kosztJednostki, so it
	/// must be 0 to 6.
	/// </summary>
	public int[] kolejkaJednostki;

	/// <summary>
	/// Centre of the building site search and of the tree search; set from the town hall in Start
	/// and changed by ZmianaMiejscaBudowy.
	/// </summary>
	[HideInInspector]
	public Vector2 miejsceBudowy;

	/// <summary>
	/// True while Odwrot runs: Alarm ignores further calls, Armia holds back expeditions and
	/// NowyZolnierz stops giving new soldiers a rally slot.
	/// </summary>
	private bool alarm;

	/// <summary>
	/// Prefab placed for each new building; its Budowa component also lists the buildings whose
	/// training windows supply kosztJednostki.
	/// </summary>
	private GameObject budowa;

	private Transform drzewo;

	private Transform kopalnia;

	/// <summary>
	/// Per building id: x and y are the two resource costs, z the footprint size used by the site
	/// search.
	/// </summary>
	private Vector3[] kosztBudowli;

	/// <summary>
	/// Per unit id: x and y are the two resource costs, z the amount added to zywnosc; filled in
	/// Start.
	/// </summary>
	private Vector3[] kosztJednostki;

	/// <summary>
	/// Map positions other than the own base; Armia picks an expedition target from them at random.
	/// </summary>
	private Vector2[] punktDocelowy;

	private Vector2 punktZborny;

	/// <summary>
	/// Soldiers already placed at the rally point per type, used to space the next one; reset
	/// whenever the army is sent out.
	/// </summary>
	private int[] punktZbornyIlosc;

	/// <summary>
	/// Workers counted at trees and at the mine; WydobywajSurowiec balances new jobs by them and
	/// Rozbudowa lowers them when it takes a worker away.
	/// </summary>
	private int robotnicyDrzewo;

	private int robotnicyKopalnia;

	private Siatka siatka;

	private Surowce surowce;

	/// <summary>
	/// Soldiers added by NowyZolnierz and removed by ZwolnijZolnierz; Armia and Odwrot assign this
	/// same list object to wladanaArmia, so afterwards both fields name one list.
	/// </summary>
	[HideInInspector]
	public List<GameObject> armia;

	[HideInInspector]
	public List<GameObject> wladanaArmia;

	/// <summary>
	/// Workers available for jobs; a worker leaves the list when Rozbudowa starts a building with
	/// it.
	/// </summary>
	[HideInInspector]
	public List<GameObject> listaRobotnikow;

	/// <summary>
	/// Creates the lists and the three per-type rally counters so NowyZolnierz and the coroutines
	/// never meet a null collection.
	/// </summary>
	public SI()
	{
		punktZbornyIlosc = new int[3];
		armia = new List<GameObject>();
		wladanaArmia = new List<GameObject>();
		listaRobotnikow = new List<GameObject>();
	}

	/// <summary>
	/// Start runs as a coroutine; listaRobotnikow must hold at least one worker after the first
	/// frame wait, because that worker's ability window supplies the building prefab and costs.
	/// </summary>
	public virtual IEnumerator Start()
	{
		surowce = (Surowce)GetComponent(typeof(Surowce));
		siatka = (Siatka)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Siatka));
		// The hall is found by this object's name plus a fixed suffix; its position becomes the
		// build centre and this object's own position.
		GameObject kwatera = GameObject.Find(name + "1B3P9Ratusz");
		miejsceBudowy = kwatera.transform.position;
		transform.position = miejsceBudowy;
		kopalnia = NajblizszyTag("Kopalnia", miejsceBudowy);
		Transform pozycjeMapa = GameObject.Find("Mapa/Pozycje").transform;
		// Two passes: the first copies each map position except the base into a sparse array,
		// leaving Vector2.zero at skipped indices, and the second packs the non-zero entries into
		// punktDocelowy.
		Vector2[] chwilowo = new Vector2[pozycjeMapa.childCount];
		int numer = 0;
		int i = 0;
		while (i < chwilowo.Length)
		{
			if (pozycjeMapa.GetChild(i).position != (Vector3)miejsceBudowy)
			{
				chwilowo[i] = pozycjeMapa.GetChild(i).position;
				numer++;
			}
			i++;
		}
		punktDocelowy = new Vector2[numer];
		numer = 0;
		i = 0;
		while (i < chwilowo.Length)
		{
			if (chwilowo[i] != Vector2.zero)
			{
				punktDocelowy[numer] = chwilowo[i];
				numer++;
			}
			i++;
		}
		// The rally point is the child of Mapa/Armia whose name equals this object's name; with no
		// match it stays Vector2.zero.
		pozycjeMapa = pozycjeMapa.parent.Find("Armia");
		i = 0;
		while (i < pozycjeMapa.childCount)
		{
			if (pozycjeMapa.GetChild(i).name == name)
			{
				punktZborny = pozycjeMapa.GetChild(i).position;
			}
			i++;
		}
		yield return new WaitForEndOfFrame();
		BudowaBudynkow budowaBudynkow = (BudowaBudynkow)((Zdolnosc)listaRobotnikow[0].GetComponent(typeof(Zdolnosc))).oknoZdolnosci.GetComponent(typeof(BudowaBudynkow));
		budowa = budowaBudynkow.budowa;
		kosztBudowli = budowaBudynkow.koszt;
		// Entry 0 comes from budynki[0]'s training window, entries 1 to 4 from budynki[2]'s costs
		// 0 to 3, and entries 5 and 6 from budynki[4]'s costs 0 and 1; numerJednostki restarts at
		// 0 whenever numer changes.
		kosztJednostki = new Vector3[7];
		numer = 0;
		int numerJednostki = 0;
		i = 0;
		while (i < kosztJednostki.Length)
		{
			if (i == 1)
			{
				numer = 2;
				numerJednostki = 0;
			}
			if (i == 5)
			{
				numer = 4;
				numerJednostki = 0;
			}
			kosztJednostki[i] = ((SzkolenieJednostek)((Zdolnosc)((Budowa)budowa.GetComponent(typeof(Budowa))).budynki[numer].GetComponent(typeof(Zdolnosc))).oknoZdolnosci.GetComponent(typeof(SzkolenieJednostek))).koszt[numerJednostki];
			numerJednostki++;
			i++;
		}
		yield return new WaitForEndOfFrame();
		// Counts each starting worker against zywnosc before training begins, since trained units
		// add their z cost to it.
		surowce.zywnosc += listaRobotnikow.Count;
		StartCoroutine(Armia());
		StartCoroutine(Rozbudowa());
		StartCoroutine(Szkolenie());
		StartCoroutine(Ulepszenie());
		StartCoroutine(OrganizujPrace());
	}

	/// <summary>
	/// Only one retreat runs at a time; calls made while alarm is set do nothing.
	/// </summary>
	public virtual void Alarm(Vector2 pozycja)
	{
		if (!alarm)
		{
			StartCoroutine(Odwrot(pozycja));
		}
	}

	/// <summary>
	/// Sends every soldier toward pozycja, then after five seconds polls the first soldier once a
	/// second and clears alarm when its ruch flag is false.
	/// </summary>
	public virtual IEnumerator Odwrot(Vector2 pozycja)
	{
		alarm = true;
		// The expedition list becomes the army list itself, and the rally counters restart so
		// later soldiers fill the rows from slot 0 again.
		wladanaArmia = armia;
		punktZbornyIlosc = new int[3];
		Wyprawa(pozycja);
		yield return new WaitForSeconds(5);
		while (armia.Count > 0)
		{
			AI ai = (AI)armia[0].GetComponent(typeof(AI));
			while ((bool)ai)
			{
				if (!ai.ruch)
				{
					alarm = false;
					yield break;
				}
				yield return new WaitForSeconds(1);
			}
		}
	}

	/// <summary>
	/// Character 6 of the name gives the type, which must be 0, 1 or 2 to index punktZbornyIlosc;
	/// the type is the row's y offset, odd types step left by 0.8 per soldier and even ones right.
	/// Example: with punktZbornyIlosc[1] at 2, a type 1 soldier goes to punktZborny + (-1.6, 1).
	/// </summary>
	public virtual void NowyZolnierz(GameObject obiekt)
	{
		armia.Add(obiekt);
		int typ = int.Parse(obiekt.name.Substring(6, 1));
		float kierunek;
		if (typ % 2 == 1)
		{
			kierunek = -0.8f;
		}
		else
		{
			kierunek = 0.8f;
		}
		// During an alarm the soldier joins armia but gets no rally slot, and the counter stays
		// unchanged.
		if (!alarm)
		{
			Vector2 cel = punktZborny + new Vector2(kierunek * (float)punktZbornyIlosc[typ], typ);
			siatka.Ustaw(cel, obiekt);
			punktZbornyIlosc[typ] = punktZbornyIlosc[typ] + 1;
		}
	}

	/// <summary>
	/// Removes the soldier from both fields; when they name one list after an expedition, the
	/// second Remove finds nothing and returns false.
	/// </summary>
	public virtual void ZwolnijZolnierz(GameObject obiekt)
	{
		foreach (GameObject zolnierz in wladanaArmia)
		{
			if (zolnierz == obiekt)
			{
				wladanaArmia.Remove(obiekt);
				break;
			}
		}
		armia.Remove(obiekt);
	}

	/// <summary>
	/// Waits in five-second steps until there is no alarm and at least seven soldiers, then sends
	/// all of them to a random entry of punktDocelowy.
	/// </summary>
	public virtual IEnumerator Armia()
	{
		while (true)
		{
			while (alarm || armia.Count < 7)
			{
				yield return new WaitForSeconds(5);
			}
			Vector2 pozycja = punktDocelowy[UnityEngine.Random.Range(0, punktDocelowy.Length)];
			wladanaArmia = armia;
			punktZbornyIlosc = new int[3];
			// Holds for twice the distance from the first soldier to the army's centre, in
			// seconds: 6 units gives 12 seconds. Then every five seconds it checks the first
			// soldier and starts a new round once its ruch and nastepnyAtak are both false, or
			// when an alarm begins.
			yield return new WaitForSeconds(Vector2.Distance(armia[0].transform.position, Wyprawa(pozycja)) * 2);
			while (!alarm && armia.Count > 0)
			{
				yield return new WaitForSeconds(5);
				AI ai = (AI)armia[0].GetComponent(typeof(AI));
				if (!(ai.ruch || ai.nastepnyAtak))
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Locals survive across rounds: spr stays true once the next building is paid for, so a failed
	/// placement searches again without paying twice, and i keeps the last direction tried, so the
	/// next search starts there.
	/// </summary>
	public virtual IEnumerator Rozbudowa()
	{
		int miejsce = 0;
		int liczba = 0;
		Vector2 pozycja = Vector2.zero;
		int i = 0;
		bool spr = false;
		GameObject robotnik = null;
		while (true)
		{
			// Takes the first queue entry that is zero or more; with none it checks again after
			// five seconds.
			if (!spr)
			{
				miejsce = 0;
				while (miejsce < kolejkaBudynki.Length)
				{
					if (kolejkaBudynki[miejsce] >= 0)
					{
						liczba = kolejkaBudynki[miejsce];
						break;
					}
					miejsce++;
				}
				if (miejsce == kolejkaBudynki.Length)
				{
					yield return new WaitForSeconds(5);
					continue;
				}
				// SprawdzSurowceBudynek deducts the cost when it returns true, so payment happens
				// here, before any site is found.
				while (!SprawdzSurowceBudynek(liczba))
				{
					yield return new WaitForSeconds(1);
				}
				spr = true;
			}
			// Tries eight spots around miejsceBudowy at a whole-number distance, widening by one
			// each frame until siatka.Spr accepts one. Example: z = 2 gives rozmiar 3.5, so Spr
			// checks size 3 at distances 3, 4, 5 and so on.
			float rozmiar = kosztBudowli[liczba].z + 1.5f;
			float odleglosc = rozmiar;
			bool zakoncz = false;
			while (true)
			{
				while (i < 8)
				{
					pozycja = miejsceBudowy + SprawdzObszar(i, (int)odleglosc);
					if (siatka.Spr(pozycja, (int)rozmiar))
					{
						zakoncz = true;
						break;
					}
					i++;
				}
				if (zakoncz)
				{
					break;
				}
				i = 0;
				odleglosc += 1f;
				yield return new WaitForEndOfFrame();
			}
			// Keeps the worker from the previous round while it exists and is active; otherwise
			// picks the nearest active one in listaRobotnikow, retrying every five seconds while
			// none is found.
			while (!(bool)robotnik || !robotnik.activeSelf)
			{
				float dystans = float.PositiveInfinity;
				foreach (GameObject obiekt in listaRobotnikow)
				{
					if (obiekt.activeSelf)
					{
						odleglosc = Vector2.Distance(pozycja, obiekt.transform.position);
						if (!(odleglosc >= dystans))
						{
							robotnik = obiekt;
							dystans = odleglosc;
						}
					}
				}
				if (!(bool)robotnik || !robotnik.activeSelf)
				{
					yield return new WaitForSeconds(5);
				}
			}
			// A worker on the mine (surowiec 1) or on wood (surowiec 2) passes its zebrane amount
			// to StanSurowca and leaves that counter before it is sent to build.
			Drwal drwal = (Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal));
			if (drwal.surowiec == 1)
			{
				robotnicyKopalnia--;
				surowce.StanSurowca(0, drwal.zebrane);
				drwal.surowiec = 0;
				drwal.zebrane = 0;
			}
			else if (drwal.surowiec == 2)
			{
				robotnicyDrzewo--;
				surowce.StanSurowca(1, drwal.zebrane);
				// Leaves its tree too, so its chopping routine ends.
				StartCoroutine(drwal.ZmianaZloza(0));
				drwal.zebrane = 0;
			}
			// Sends the worker to the site, then waits in tenth-second steps until its ruch flag
			// clears.
			siatka.Ustaw(pozycja, robotnik);
			AI ai = (AI)robotnik.GetComponent(typeof(AI));
			yield return new WaitForSeconds(0.1f);
			while (ai.ruch)
			{
				yield return new WaitForSeconds(0.1f);
			}
			// Builds only if the worker stopped within 2 units and the site is still free;
			// otherwise the loop returns with spr still true and searches again.
			if (!(Vector2.Distance(robotnik.transform.position, pozycja) >= 2) && siatka.Spr(pozycja, (int)rozmiar))
			{
				listaRobotnikow.Remove(robotnik);
				// rozmiar is back to the footprint z for marking the grid and scaling the
				// building; a size of 2 also shifts the building half a unit down and left, e.g.
				// (10, 10) to (9.5, 9.5).
				rozmiar -= 1.5f;
				siatka.ZmianaPol(pozycja, (int)rozmiar, true);
				if (rozmiar == 2f)
				{
					pozycja = new Vector2(pozycja.x - 1 / rozmiar, pozycja.y - 1 / rozmiar);
				}
				GameObject budynek = (GameObject)Instantiate(budowa, pozycja, budowa.transform.rotation);
				// The new name starts with the worker's first character, and the tag is this
				// object's name.
				budynek.name = robotnik.name.Substring(0, 1) + budynek.name;
				((Budowa)budynek.GetComponent(typeof(Budowa))).Zacznij(liczba, robotnik, budynek.transform.localScale.x * rozmiar, name);
				budynek.tag = name;
				yield return new WaitForEndOfFrame();
				// One frame after creation, the first child's Dane gets the queue slot and id, and
				// only then is the slot cleared to -1.
				Dane skrypt = (Dane)budynek.transform.GetChild(0).GetComponent(typeof(Dane));
				skrypt.kolejkaMiejsce = miejsce;
				skrypt.kolejkaWartosc = kolejkaBudynki[miejsce];
				kolejkaBudynki[miejsce] = -1;
				spr = false;
			}
		}
	}

	/// <summary>
	/// Writes both remainders back only when neither is below zero, and returns true only then.
	/// Example: stock (100, 50) and cost (80, 60) leave the stock unchanged and return false.
	/// </summary>
	public virtual bool SprawdzSurowceBudynek(int i)
	{
		int[] reszta = new int[2];
		reszta[0] = (int)(surowce.surowiec[0] - kosztBudowli[i].x);
		reszta[1] = (int)(surowce.surowiec[1] - kosztBudowli[i].y);
		int wynik;
		if (reszta[0] >= 0 && reszta[1] >= 0)
		{
			surowce.surowiec[0] = reszta[0];
			surowce.surowiec[1] = reszta[1];
			wynik = 1;
		}
		else
		{
			wynik = 0;
		}
		return wynik != 0;
	}

	/// <summary>
	/// Once a second takes the first queued unit id, applies the swap below, checks price and food,
	/// then gives the order to the matching building with the shortest queue.
	/// </summary>
	public virtual IEnumerator Szkolenie()
	{
		int jednostka = 0;
		while (true)
		{
			yield return new WaitForSeconds(1);
			int miejsce = 0;
			while (miejsce < kolejkaJednostki.Length)
			{
				if (kolejkaJednostki[miejsce] >= 0)
				{
					jednostka = kolejkaJednostki[miejsce];
					break;
				}
				miejsce++;
			}
			if (miejsce == kolejkaJednostki.Length)
			{
				continue;
			}
			// After the first upgrade, orders for unit 1 and unit 2 are replaced by 4 and 6, and the
			// unit trained is the one paid for.
			if (surowce.stanRozbudowy[0] > 0)
			{
				if (jednostka == 1)
				{
					jednostka = 4;
				}
				if (jednostka == 2)
				{
					jednostka = 6;
				}
			}
			int zamowiona = jednostka;
			// A shortfall leaves the entry queued, so the same unit is tried again a second later.
			if (!SprawdzSurowceJednostka(jednostka))
			{
				continue;
			}
			// The id becomes a building kind plus a slot within it: 0 is the hall, 1 to 4 become
			// Koszar slots 0 to 3, and 5 and 6 become Warszt slots 0 and 1. Example: id 6 trains
			// Warszt slot 1.
			string nazwa;
			if (jednostka == 0)
			{
				nazwa = "Ratusz";
			}
			else if (jednostka > 0 && jednostka < 5)
			{
				nazwa = "Koszar";
				jednostka--;
			}
			else
			{
				nazwa = "Warszt";
				jednostka -= 5;
			}
			List<Budynek> lista = new List<Budynek>();
			foreach (GameObject obiekt in surowce.posiadaneBudynki)
			{
				// Characters 6 to 11 of the name hold the building type; a Twierdza trains workers as
				// the town hall did.
				if (obiekt.name.Substring(6, 6) == nazwa || nazwa == "Ratusz" && obiekt.name.Substring(6, 3) == "Twi")
				{
					lista.Add((Budynek)obiekt.GetComponent(typeof(Budynek)));
				}
			}
			if (lista.Count == 0)
			{
				continue;
			}
			// Picks the first building with the fewest queued orders.
			Budynek odpowiedni = null;
			int najkrotsza = 100;
			foreach (Budynek budynek in lista)
			{
				if (budynek.kolejka.Count < najkrotsza)
				{
					odpowiedni = budynek;
					najkrotsza = budynek.kolejka.Count;
				}
			}
			// The order carries the slot, the queue position and the queue's original id; Zaplac
			// takes the id from before the slot conversion, which is how kosztJednostki is
			// indexed.
			odpowiedni.RozpocznijSzkolenie(new Vector3(jednostka, miejsce, kolejkaJednostki[miejsce]));
			Zaplac(zamowiona);
			kolejkaJednostki[miejsce] = -1;
		}
	}

	/// <summary>
	/// True when both stocks cover the cost and the food after the unit stays within
	/// zywnoscMaksymalna; unlike SprawdzSurowceBudynek it deducts nothing, so Zaplac must follow.
	/// </summary>
	public virtual bool SprawdzSurowceJednostka(int i)
	{
		return (!(!(surowce.surowiec[0] - kosztJednostki[i].x < 0)
				&& !(surowce.surowiec[1] - kosztJednostki[i].y < 0)
				&& !(surowce.zywnoscMaksymalna < surowce.zywnosc + kosztJednostki[i].z))
				? 0
				: 1) != 0;
	}

	/// <summary>
	/// Subtracts both costs and adds the unit's z share to zywnosc.
	/// </summary>
	public virtual void Zaplac(int i)
	{
		surowce.surowiec[0] = (int)(surowce.surowiec[0] - kosztJednostki[i].x);
		surowce.surowiec[1] = (int)(surowce.surowiec[1] - kosztJednostki[i].y);
		surowce.zywnosc = (int)(surowce.zywnosc + kosztJednostki[i].z);
	}

	/// <summary>
	/// After 300 seconds, and once stanRozbudowy[1] is non-zero, buys upgrades at the first
	/// building with Kuz at characters 6 to 8 of its name, stopping for good if there is none.
	/// </summary>
	public virtual IEnumerator Ulepszenie()
	{
		yield return new WaitForSeconds(300);
		while (surowce.stanRozbudowy[1] == 0)
		{
			yield return new WaitForSeconds(20);
		}
		GameObject kuznia = ZnajdzBudynek("Kuz");
		Vector2[] koszt;
		if ((bool)kuznia)
		{
			koszt = ((Ulepszenia)((Zdolnosc)kuznia.GetComponent(typeof(Zdolnosc))).oknoZdolnosci.GetComponent(
			            typeof(Ulepszenia))).koszt;
		}
		else
		{
			yield break;
		}
		// Upgrades come every 102 seconds plus any wait for resources, in the order 3, 0, 4, 1, 5,
		// 2: above 2 the id drops by 3, otherwise it rises by 4, and reaching 6 ends the loop
		// after six upgrades.
		int id = 3;
		while (true)
		{
			yield return new WaitForSeconds(102);
			while (!SprawdzSurowceUlepszenia(koszt[id]))
			{
				yield return new WaitForSeconds(10);
			}
			ZaplacUlepszenia(koszt[id]);
			((Budynek)kuznia.GetComponent(typeof(Budynek))).RozpocznijUlepszenie(id);
			if (id > 2)
			{
				id -= 3;
			}
			else
			{
				id += 4;
			}
			if (id >= 6)
			{
				break;
			}
		}
	}

	/// <summary>
	/// True when both stocks are at least the cost; nothing is deducted.
	/// </summary>
	public virtual bool SprawdzSurowceUlepszenia(Vector2 koszt)
	{
		return (!(!(surowce.surowiec[0] - koszt.x < 0) && !(surowce.surowiec[1] - koszt.y < 0)) ? 0 : 1) != 0;
	}

	/// <summary>
	/// Deducts a two-resource cost, truncating the results to whole numbers.
	/// </summary>
	public virtual void ZaplacUlepszenia(Vector2 koszt)
	{
		surowce.surowiec[0] = (int)(surowce.surowiec[0] - koszt.x);
		surowce.surowiec[1] = (int)(surowce.surowiec[1] - koszt.y);
	}

	/// <summary>
	/// Runs the delayed upgrade in a coroutine so this call returns at once.
	/// </summary>
	public virtual void RozpocznijModernizacje(int czas, BudowlaModernizacja moder, Vector2 koszt)
	{
		StartCoroutine(Modernizacja(czas, moder, koszt));
	}

	public virtual IEnumerator Modernizacja(int czas, BudowlaModernizacja moder, Vector2 koszt)
	{
		yield return new WaitForSeconds(czas);
		while (!SprawdzSurowceUlepszenia(koszt))
		{
			yield return new WaitForSeconds(5);
		}
		ZaplacUlepszenia(koszt);
		moder.RozpocznijModernizacje();
	}

	/// <summary>
	/// About every three seconds, hands a worker to WydobywajSurowiec when it is active, has
	/// nastepnyAtak false and moved less than 0.1 units over two seconds.
	/// </summary>
	public virtual IEnumerator OrganizujPrace()
	{
		while (true)
		{
			int i = 0;
			// Arrays are sized to the whole list but only the first i entries are filled; the
			// snapshot fixes which workers are checked, so list changes during the wait do not
			// affect this round.
			Vector3[] pozycje = new Vector3[listaRobotnikow.Count];
			Transform[] robotnik = new Transform[listaRobotnikow.Count];
			foreach (GameObject obiekt in listaRobotnikow)
			{
				if (obiekt.activeSelf && !((AI)obiekt.GetComponent(typeof(AI))).nastepnyAtak)
				{
					pozycje[i] = obiekt.transform.position;
					robotnik[i] = obiekt.transform;
					i++;
				}
			}
			yield return new WaitForSeconds(2);
			int j = 0;
			while (j < i)
			{
				Transform pracownik = robotnik[j];
				// A worker that died during the wait is passed over.
				if (
					(bool)pracownik
					&& pracownik.gameObject.activeSelf
					&& !((AI)pracownik.GetComponent(typeof(AI))).nastepnyAtak
					&& !(Vector2.Distance(pozycje[j], robotnik[j].position) >= 0.1f)
				)
				{
					WydobywajSurowiec(robotnik[j].gameObject);
				}
				j++;
			}
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Chooses the mine for a worker already on it, or when fewer than six work there and half that
	/// count, rounded down, is at most the woodcutters; any other worker goes to wood. Example: 4
	/// miners and 1 woodcutter give 2 &gt; 1, so wood; 2 and 1 give 1 ≤ 1, so the mine.
	/// </summary>
	public virtual void WydobywajSurowiec(GameObject robotnik)
	{
		if (
			((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).surowiec == 1
			|| (robotnicyKopalnia < 6 && robotnicyKopalnia / 2 <= robotnicyDrzewo)
		)
		{
			// The counter updates count each worker once, at its current resource.
			if (((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).surowiec != 1)
			{
				robotnicyKopalnia++;
			}
			// A woodcutter that goes to the mine is no longer counted at the wood.
			if (((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).surowiec == 2)
			{
				robotnicyDrzewo--;
			}
			// The mine is looked up again only after the stored one is destroyed.
			if (!(bool)kopalnia)
			{
				kopalnia = NajblizszyTag("Kopalnia", miejsceBudowy);
			}
			((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).surowiec = 1;
			siatka.Ustaw(kopalnia.position, robotnik);
		}
		else
		{
			// A woodcutter sent to wood again is counted once.
			if (((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).surowiec != 2)
			{
				robotnicyDrzewo++;
			}
			if (!(bool)drzewo)
			{
				OdnajdzDrzewo();
			}
			// As the player's orders do, the worker touches the trees around it again.
			StartCoroutine(((Drwal)robotnik.transform.Find("Surowce").GetComponent(typeof(Drwal))).ZmianaZloza(2));
			// With no tree left the worker stays where it is.
			if ((bool)drzewo)
			{
				siatka.Ustaw(drzewo.position, robotnik);
			}
		}
	}

	/// <summary>
	/// Stores the tree nearest to miejsceBudowy and closer than 1000 units, or null when there is
	/// none; ties keep the first found.
	/// </summary>
	public virtual void OdnajdzDrzewo()
	{
		GameObject najblizsze = null;
		float odleglosc = 0;
		float minimum = 1000f;
		GameObject[] drzewa = GameObject.FindGameObjectsWithTag("Drzewo");
		foreach (GameObject kandydat in drzewa)
		{
			odleglosc = Vector2.Distance(miejsceBudowy, kandydat.transform.position);
			if (!(odleglosc >= minimum))
			{
				najblizsze = kandydat;
				minimum = odleglosc;
			}
		}
		drzewo = (bool)najblizsze ? najblizsze.transform : null;
	}

	/// <summary>
	/// Only later site and tree searches use the new centre; buildings already placed stay.
	/// </summary>
	public virtual void ZmianaMiejscaBudowy(Vector2 pozycja)
	{
		miejsceBudowy = pozycja;
	}

	/// <summary>
	/// Returns the first owned building with nazwa at characters 6 to 8 of its name, or null.
	/// </summary>
	public virtual GameObject ZnajdzBudynek(string nazwa)
	{
		foreach (GameObject budynek in surowce.posiadaneBudynki)
		{
			if (nazwa == budynek.name.Substring(6, 3))
			{
				return budynek;
			}
		}
		return null;
	}

	/// <summary>
	/// Lays the army out around pozycja: type 0, type 1 and the rest each form a line across the
	/// travel direction, 1.1 units apart; with two or more types present, type 0 stands 1 unit past
	/// pozycja and the third group 2 units short of it. Returns the army centre from before the
	/// move.
	/// </summary>
	public virtual Vector3 Wyprawa(Vector2 pozycja)
	{
		float odstep = 1.5f;
		Vector3 srodek = Vector3.zero;
		float rozstaw = 1.1f;
		List<GameObject> grupaPierwsza = new List<GameObject>();
		List<GameObject> grupaDruga = new List<GameObject>();
		List<GameObject> grupaTrzecia = new List<GameObject>();
		float[] liczebnosc = new float[3];
		foreach (GameObject jednostka in wladanaArmia)
		{
			srodek += jednostka.transform.position;
			string rodzaj = jednostka.name.Substring(6, 1);
			if (rodzaj == "0")
			{
				grupaPierwsza.Add(jednostka);
			}
			else if (rodzaj == "1")
			{
				grupaDruga.Add(jednostka);
			}
			else
			{
				grupaTrzecia.Add(jednostka);
			}
		}
		// Divides the sum over wladanaArmia by armia.Count; both callers set the two fields to one
		// list, so the counts match.
		srodek = new Vector3(srodek.x / armia.Count, srodek.y / armia.Count, 0);
		liczebnosc[0] = grupaPierwsza.Count;
		liczebnosc[1] = grupaDruga.Count;
		liczebnosc[2] = grupaTrzecia.Count;
		int przesuniecie = 0;
		int liczbaGrup = 0;
		if (!(liczebnosc[0] <= 0))
		{
			liczbaGrup = 1;
		}
		if (!(liczebnosc[1] <= 0))
		{
			liczbaGrup++;
		}
		if (!(liczebnosc[2] <= 0))
		{
			liczbaGrup++;
		}
		if (liczbaGrup > 1)
		{
			// (int)1.5 gives 1, so the forward offset is 1 unit, or 0 with a single group.
			przesuniecie = (int)odstep;
		}
		// A temporary transform rotated so its right axis points from the centre to pozycja,
		// making its up axis the line direction; with the target exactly at the centre it keeps no
		// rotation.
		Transform kierunek = new GameObject().transform;
		Vector2 wektor = pozycja - (Vector2)srodek;
		float kat;
		if (wektor != Vector2.zero)
		{
			kat = Mathf.Atan2(wektor.y, wektor.x) * Mathf.Rad2Deg;
			kierunek.rotation = Quaternion.AngleAxis(kat, Vector3.forward);
		}
		// When the first type 0 soldier is farther from pozycja than the first type 1 soldier (or,
		// with no type 1, the first of the third group), the later groups are held back 2 and 4
		// seconds.
		bool opoznienie = false;
		if (!(liczebnosc[0] <= 0))
		{
			if (!(liczebnosc[1] <= 0))
			{
				if (
					!(Vector2.Distance(grupaPierwsza[0].transform.position, pozycja) <= Vector2.Distance(
					                                                        grupaDruga[0].transform.position,
					                                                        pozycja
					                                                        ))
				)
				{
					opoznienie = true;
				}
			}
			else if (
				!(liczebnosc[2] <= 0)
				&& !(Vector2.Distance(grupaPierwsza[0].transform.position, pozycja) <= Vector2.Distance(grupaTrzecia[0].transform.position, pozycja))
			)
			{
				opoznienie = true;
			}
		}
		float odsuniecie;
		Vector3 bok;
		int indeks;
		if (!(liczebnosc[0] <= 0))
		{
			// Offsets start at 0.55 times the group size and drop by 1.1 per soldier: three
			// soldiers stand at 1.65, 0.55 and -0.55.
			odsuniecie = rozstaw * 0.5f * liczebnosc[0];
			bok = kierunek.right * (float)przesuniecie;
			indeks = 0;
			while (indeks < liczebnosc[0])
			{
				((PoszukujWroga)grupaPierwsza[indeks].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
				siatka.Ustaw(pozycja + (Vector2)(kierunek.up * odsuniecie) + (Vector2)bok, grupaPierwsza[indeks]);
				odsuniecie -= rozstaw;
				indeks++;
			}
		}
		if (!(liczebnosc[1] <= 0))
		{
			odsuniecie = rozstaw * 0.5f * liczebnosc[1];
			bok = kierunek.right * (float)przesuniecie;
			indeks = 0;
			while (indeks < liczebnosc[1])
			{
				((PoszukujWroga)grupaDruga[indeks].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
				if (opoznienie)
				{
					StartCoroutine(Odczekaj(pozycja + (Vector2)(kierunek.up * odsuniecie), grupaDruga[indeks], 2));
				}
				else
				{
					siatka.Ustaw(pozycja + (Vector2)(kierunek.up * odsuniecie), grupaDruga[indeks]);
				}
				odsuniecie -= rozstaw;
				indeks++;
			}
		}
		if (!(liczebnosc[2] <= 0))
		{
			odsuniecie = rozstaw * 0.5f * liczebnosc[2];
			bok = kierunek.right * (float)(-przesuniecie) * (float)2;
			for (indeks = 0; indeks < liczebnosc[2]; indeks++)
			{
				// Only third-group units with J as the third character of their name get wartosc
				// 50.
				if (grupaTrzecia[indeks].name.Substring(2, 1) == "J")
				{
					((PoszukujWroga)grupaTrzecia[indeks].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
				}
				if (opoznienie)
				{
					StartCoroutine(Odczekaj(pozycja + (Vector2)(kierunek.up * odsuniecie) + (Vector2)bok, grupaTrzecia[indeks], 4));
				}
				else
				{
					siatka.Ustaw(pozycja + (Vector2)(kierunek.up * odsuniecie) + (Vector2)bok, grupaTrzecia[indeks]);
				}
				odsuniecie -= rozstaw;
			}
		}
		// Destroys the helper object so no empty object stays in the scene.
		if ((bool)kierunek)
		{
			Destroy(kierunek.gameObject);
		}
		return srodek;
	}

	/// <summary>
	/// Orders the move after czas seconds; Wyprawa uses it to stagger groups.
	/// </summary>
	public virtual IEnumerator Odczekaj(Vector2 cel, GameObject jednostka, float czas)
	{
		yield return new WaitForSeconds(czas);
		siatka.Ustaw(cel, jednostka);
	}

	/// <summary>
	/// Nearest object with the given tag, or null when none exists; ties keep the first.
	/// </summary>
	public virtual Transform NajblizszyTag(string id, Vector2 pozycja)
	{
		float minimum = float.PositiveInfinity;
		Transform wynik = null;
		GameObject[] obiekty = GameObject.FindGameObjectsWithTag(id);
		float odleglosc;
		foreach (GameObject obiekt in obiekty)
		{
			odleglosc = Vector2.Distance(pozycja, obiekt.transform.position);
			if (!(minimum <= odleglosc))
			{
				minimum = odleglosc;
				wynik = obiekt.transform;
			}
		}
		return wynik;
	}

	/// <summary>
	/// Maps 0 to 7 to the eight neighbours at distance rozmiar, clockwise from (+r, +r) through
	/// (+r, 0) and (+r, -r) round to (0, +r); any other i gives zero. Example: i = 3 and rozmiar =
	/// 4 give (0, -4).
	/// </summary>
	public virtual Vector2 SprawdzObszar(int i, int rozmiar)
	{
		return i != 0
				? i != 1
				? i != 2
				? i != 3
				? i != 4
				? i != 5
				? i != 6 ? i != 7 ? Vector2.zero : new Vector2(0, rozmiar) : new Vector2(-rozmiar, rozmiar)
				: new Vector2(-rozmiar, 0)
				: new Vector2(-rozmiar, -rozmiar)
				: new Vector2(0, -rozmiar)
				: new Vector2(rozmiar, -rozmiar)
				: new Vector2(rozmiar, 0)
				: new Vector2(rozmiar, rozmiar);
	}
}
