/*
 * Builds the scenes "Gra" and "Edytor" in code. Zarejestruj hands the two builder methods to
 * SceneManager under those names. Each builder starts with Schowek, so its prefabs hang under a
 * fresh inactive holder and are listed by name in prefabrykaty. Gra then sets which layers may
 * meet, makes windows, projectiles, units and buildings as prefabs, and links them through
 * component fields. It also places the live camera, interface, lights and map, two town halls with
 * three workers each, and the computer's resources and SI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: scenes "Gra" and "Edytor" and their prefabs, built in code with only what the
/// game's scripts look up (names, tags, layers, children). Missing art is a blank Renderer.
/// </summary>
public static class Sceny
{
	/// <summary>The prefabs of the scene last built, by name.</summary>
	public static readonly Dictionary<string, GameObject> prefabrykaty = new Dictionary<string, GameObject>();
	/// <summary>
	/// Parent of every prefab. Because Schowek sets it inactive, each prefab is inactive in the
	/// hierarchy, while copies from Instantiate are placed at the root. It is replaced on each
	/// Schowek call.
	/// </summary>
	static Transform schowek;

	/// <summary>
	/// Passes the builders themselves, not their results. The names are the ones Program loads, so
	/// this must run before PlayerLoop.Load.
	/// </summary>
	public static void Zarejestruj()
	{
		SceneManager.Register("Gra", Gra);
		SceneManager.Register("Edytor", Edytor);
	}

	// ---- pomocnicze ----

	static GameObject Obiekt(string nazwa, Transform rodzic = null, Vector3 pozycja = default, string tag = "Untagged", int warstwa = 0)
	{
		var g = new GameObject(nazwa) { tag = tag, layer = warstwa };
		if (rodzic != null) g.transform.SetParent(rodzic);
		// Set after SetParent, so pozycja is relative to rodzic; with no parent it is a world
		// position, e.g. the camera's (10, 3, -8).
		g.transform.localPosition = pozycja;
		return g;
	}

	static GameObject ObiektUI(string nazwa, Transform rodzic, params Type[] typy)
	{
		var g = new GameObject(nazwa, typy);
		if (rodzic != null) g.transform.SetParent(rodzic);
		return g;
	}

	static T Dodaj<T>(GameObject g) where T : Component => g.AddComponent<T>();

	/// <summary>
	/// Adds a circle collider. wlaczony false leaves it off until something switches it on, e.g.
	/// PociskZasieg.Start enables the stone's circle on landing.
	/// </summary>
	static CircleCollider2D Kolo(GameObject g, float promien, bool wlaczony = true)
	{
		var k = Dodaj<CircleCollider2D>(g);
		k.radius = promien;
		k.enabled = wlaczony;
		return k;
	}

	static BoxCollider2D Prostokat(GameObject g, Vector2 wymiary, bool wlaczony = true)
	{
		var k = Dodaj<BoxCollider2D>(g);
		k.size = wymiary;
		k.enabled = wlaczony;
		return k;
	}

	/// <summary>
	/// Moves the object under the inactive holder and registers it by name; a later prefab with the
	/// same name replaces the earlier entry.
	/// </summary>
	static GameObject Prefabrykat(GameObject g)
	{
		g.transform.SetParent(schowek);
		prefabrykaty[g.name] = g;
		return g;
	}

	/// <summary>
	/// Adds a child named Model (or nazwa) holding only a Renderer, and returns that child, not g.
	/// Callers chain on it, e.g. to switch the renderer off.
	/// </summary>
	static GameObject Model(GameObject g, string nazwa = "Model")
	{
		var m = Obiekt(nazwa, g.transform);
		Dodaj<Renderer>(m);
		return m;
	}

	/// <summary>
	/// Layer pairs that may still meet; the order inside a pair does not matter. For example, 15,
	/// the projectile layer, meets 8 (units), 10 (buildings) and 11 (the gryf).
	/// </summary>
	static readonly (int, int)[] spotkania = { (9, 8), (9, 10), (9, 11), (12, 16), (17, 13), (17, 10), (15, 8), (15, 10), (15, 11) };

	static void Warstwy()
	{
		// Ignores every one of the 32 by 32 layer pairs except those in spotkania, checked both
		// ways. (8, 9) is found as (9, 8) and stays on, while (8, 8) is ignored, so two units
		// never touch each other.
		for (int a = 0; a < 32; a++)
			for (int b = 0; b < 32; b++)
				Physics2D.IgnoreLayerCollision(a, b, Array.IndexOf(spotkania, (a, b)) < 0 && Array.IndexOf(spotkania, (b, a)) < 0);
	}

	/// <summary>
	/// Empties prefabrykaty and makes a new inactive holder, so lookups only see the scene being
	/// built. The holder of an earlier build is not destroyed here.
	/// </summary>
	static void Schowek()
	{
		prefabrykaty.Clear();
		var g = new GameObject("Prefabrykaty");
		g.SetActive(false);
		schowek = g.transform;
	}

	// ---- scena "Gra" ----

	public static readonly Vector3 ratuszGracza = new Vector3(8, 9, 0), ratuszKomputera = new Vector3(32, 21, 0);

	static Texture2D teksturaKomputera;

	static void Gra()
	{
		Warstwy();
		Schowek();
		// Must be made before the Jednostka calls below, which hand it to every unit's
		// ZmianaTekstury.
		teksturaKomputera = new Texture2D(1, 1) { name = "Komputer" };

		// Okna i ich przyciski (UI).
		GameObject budowaOkno = Okno("BudowaBudynkow", "Ratusz", "Farma", "Koszary", "Kuznia", "Warsztat", "Tartak", "Wieza");
		GameObject szkolenieRatusz = Okno("SzkolenieRatusz", "0Robotnik", "1Twierdza");
		GameObject szkolenieTwierdza = Okno("SzkolenieTwierdza", "0Robotnik");
		GameObject szkolenieKoszary = Okno("SzkolenieKoszary", "0Miecznik", "0Lucznik", "0Mag", "0Bohater");
		GameObject szkolenieWarsztat = Okno("SzkolenieWarsztat", "0Katapulta", "0Gryf");
		GameObject ulepszeniaKuznia = Okno("UlepszeniaKuznia", "Atak1", "Atak2", "Atak3", "Pancerz1", "Pancerz2", "Pancerz3");
		// Each koszt array has one entry per button of its window, in button order: e.g. four for
		// the four buttons of SzkolenieKoszary, and six Vector2 costs for the six buttons of
		// UlepszeniaKuznia.
		Dodaj<SzkolenieJednostek>(szkolenieRatusz).koszt = new[] { new Vector3(50, 0, 1), new Vector3(300, 200, 0) };
		Dodaj<SzkolenieJednostek>(szkolenieTwierdza).koszt = new[] { new Vector3(50, 0, 1) };
		Dodaj<SzkolenieJednostek>(szkolenieKoszary).koszt = new[] { new Vector3(60, 0, 1), new Vector3(50, 30, 1), new Vector3(90, 40, 2), new Vector3(150, 50, 3) };
		Dodaj<SzkolenieJednostek>(szkolenieWarsztat).koszt = new[] { new Vector3(120, 80, 2), new Vector3(100, 60, 2) };
		Dodaj<Ulepszenia>(ulepszeniaKuznia).koszt = new[] { new Vector2(100, 50), new Vector2(150, 100), new Vector2(200, 150), new Vector2(100, 50), new Vector2(150, 100), new Vector2(200, 150) };

		// Pociski, efekty, zwloki.
		GameObject trafienie = Prefabrykat(Obiekt("Trafienie"));
		Dodaj<Autodestrukcja>(trafienie).czas = 0.3f;
		Model(trafienie);
		GameObject strzala = Pocisk("Strzala", 0.2f, trafienie, false);
		GameObject belt = Pocisk("Belt", 0.3f, trafienie, true);
		GameObject blysk = Prefabrykat(Obiekt("Blysk"));
		Dodaj<Autodestrukcja>(blysk).czas = 0.5f;
		Model(blysk);
		GameObject spowolnienie = Prefabrykat(Obiekt("Spowolnienie"));
		var efekt = Dodaj<Efekt>(spowolnienie);
		efekt.czas = 5;
		efekt.statystyka = new[] { 2 };
		efekt.wartosc = 0.5f;
		GameObject wybuch = Prefabrykat(Obiekt("Wybuch"));
		// Required, because PociskZasieg.Wybuch sets the volume of the copy's AudioSource and
		// plays it.
		Dodaj<AudioSource>(wybuch);
		Dodaj<Autodestrukcja>(wybuch).czas = 1;
		var swiatloPunkt = Dodaj<SwiatloPunkt>(wybuch);
		swiatloPunkt.czas = 0.05f;
		swiatloPunkt.wielkosc = 10;
		var blask = Dodaj<Light>(Obiekt("Swiatlo", wybuch.transform));
		blask.range = 0;
		blask.intensity = 0;
		GameObject pociskZasieg = Prefabrykat(Obiekt("Kamien", warstwa: 15));
		var kamien = Dodaj<PociskZasieg>(pociskZasieg);
		kamien.czas = 0.5f;
		kamien.predkosc = 0.14f;
		kamien.wybuch = wybuch;
		Dodaj<Rigidbody2D>(pociskZasieg);
		// The stone's 1.5 circle starts off; PociskZasieg.Start enables it only after the flight,
		// so the stone hits only where it lands.
		Kolo(pociskZasieg, 1.5f, false);
		Model(pociskZasieg);
		GameObject trup = Prefabrykat(Obiekt("Zwloki"));
		var zwloki = Dodaj<Zwloki>(trup);
		zwloki.ozyw = true;
		zwloki.enabled = false;
		Prostokat(trup, new Vector2(0.5f, 0.5f), false);
		GameObject pien = Prefabrykat(Obiekt("Pien"));
		Model(pien);
		GameObject rusztowanie = Prefabrykat(Obiekt("Rusztowanie"));
		Model(rusztowanie);

		// Jednostki.
		GameObject robotnik = Jednostka("1R3P3Robotnik", new[] { 5f, 1f, 0.04f }, 60, 0);
		Dodaj<Zdolnosc>(robotnik).oknoZdolnosci = budowaOkno;
		// Layer 17 meets only 13 (trees and mines) and 10 (buildings). Its 0.8 circle starts off,
		// and both resource models start hidden.
		GameObject surowce = Obiekt("Surowce", robotnik.transform, warstwa: 17);
		Dodaj<Drwal>(surowce).obrazenia = 10;
		Dodaj<Gurnik>(surowce);
		Kolo(surowce, 0.8f, false);
		Dodaj<AudioSource>(surowce);
		Model(surowce, "Drewno").GetComponent<Renderer>().enabled = false;
		Model(surowce, "Zloto").GetComponent<Renderer>().enabled = false;

		GameObject miecznik = Zolnierz("1J0N30Miecznik", new[] { 12f, 0.6f, 0.035f }, 120, 10, "BliskiZasieg", 0.6f);
		GameObject lucznik = Zolnierz("1J0N41Lucznik", new[] { 8f, 0.8f, 0.035f }, 80, 0, "SredniZasieg", 3.5f);
		// Find works because Zolnierz names the weapon child after the attack type and adds the
		// component of that type to it.
		lucznik.transform.Find("SredniZasieg").GetComponent<SredniZasieg>().pocisk = strzala;
		GameObject mag = Zolnierz("1J0N42Mag", new[] { 10f, 1f, 0.03f }, 70, 0, "SredniZasieg", 3f);
		var czar = mag.transform.Find("SredniZasieg").GetComponent<SredniZasieg>();
		czar.efekt = true;
		czar.pocisk = blysk;
		Dodaj<RzucanieEfektow>(Obiekt("RzucanieEfektow", mag.transform)).efekt = spowolnienie;
		GameObject bohater = Zolnierz("1H0N40Bohater", new[] { 25f, 0.5f, 0.04f }, 300, 30, "BliskiZasieg", 0.7f);
		Dodaj<Animation>(bohater.transform.Find("Model/Cube").gameObject);
		GameObject katapulta = Zolnierz("1J0N52Katapulta", new[] { 40f, 2f, 0.025f }, 150, 20, "DalekiZasieg", 6f);
		katapulta.transform.Find("DalekiZasieg").GetComponent<DalekiZasieg>().pocisk = pociskZasieg;
		GameObject gryf = Zolnierz("1J0N61Gryf", new[] { 9f, 0.8f, 0.05f }, 110, 5, "SredniZasieg", 3f, 11);
		gryf.transform.Find("SredniZasieg").GetComponent<SredniZasieg>().pocisk = strzala;

		// Budynki, w kolejnosci okna budowy.
		GameObject twierdza = Budynek("1B3P9Twierdza", true, 1.5f, 2000, szkolenieTwierdza, new[] { 10f }, new[] { robotnik }, 15);
		// The order must match the BudowaBudynkow buttons, budowa.czasBudowy and bb.koszt, which
		// each have seven entries. Index 0 is Ratusz and index 6 is Wieza; both are also picked by
		// index below.
		GameObject[] budynki =
		{
			Budynek("1B3P9Ratusz", false, 1.5f, 1200, szkolenieRatusz, new[] { 10f }, new[] { robotnik }, 10),
			Budynek("1B0N4Farma", false, 1, 400, null, new float[0], new GameObject[0], 8),
			Budynek("1B0P5Koszary", false, 1.5f, 800, szkolenieKoszary, new[] { 8f, 10f, 12f, 15f }, new[] { miecznik, lucznik, mag, bohater }, 0),
			Budynek("1B0P5Kuznia", false, 1, 700, ulepszeniaKuznia, new[] { 10f, 15f, 20f, 10f, 15f, 20f }, new GameObject[0], 0),
			Budynek("1B0P5Warsztat", false, 1.5f, 800, szkolenieWarsztat, new[] { 15f, 15f }, new[] { katapulta, gryf }, 0),
			Budynek("1B2N5Tartak", false, 1, 500, null, new float[0], new GameObject[0], 0),
			Budynek("1B0N7Wieza", false, 0.5f, 600, null, new float[0], new GameObject[0], 0),
		};
		var modernizacja = Dodaj<BudowlaModernizacja>(budynki[0]);
		modernizacja.budynek = twierdza;
		modernizacja.czasBudowy = 120;
		modernizacja.koszt = new Vector2(300, 200);
		modernizacja.rozmiar = 3;
		// The tower's child on layer 9, which meets units, buildings and layer 11. Its circle of
		// radius 5 is on from the start.
		GameObject strzelnica = Obiekt("Strzelnica", budynki[6].transform, warstwa: 9);
		var ofensywa = Dodaj<BudynekOfensywa>(strzelnica);
		ofensywa.obrazenia = 15;
		ofensywa.predkoscAtaku = 1;
		ofensywa.pocisk = belt;
		Kolo(strzelnica, 5);
		Dodaj<AudioSource>(strzelnica);

		GameObject plac = Prefabrykat(Obiekt("1B0N5Budowa", warstwa: 10));
		var budowa = Dodaj<Budowa>(plac);
		budowa.budynki = budynki;
		// One time per entry of budynki, in order: 60 for Ratusz, 20 for Farma. The 60f makes the
		// array float[], and the rest convert from int.
		budowa.czasBudowy = new[] { 60f, 20, 30, 30, 30, 20, 25 };
		var danePlacu = Dodaj<Dane>(plac);
		danePlacu.zdrowie = 1;
		danePlacu.wielkoscPaska = 1;
		Prostokat(plac, new Vector2(1, 1));
		var bb = Dodaj<BudowaBudynkow>(budowaOkno);
		bb.budowa = plac;
		bb.koszt = new[] { new Vector3(400, 200, 3), new Vector3(80, 30, 2), new Vector3(150, 60, 3), new Vector3(120, 80, 2), new Vector3(150, 100, 3), new Vector3(100, 20, 2), new Vector3(100, 50, 1) };

		// Kamera.
		GameObject kamera = Obiekt("Main Camera", null, new Vector3(10, 3, -8), "MainCamera", 9);
		kamera.transform.rotation = Quaternion.Euler(-45, 0, 0);
		var cam = Dodaj<Camera>(kamera);
		cam.orthographicSize = 3.75f;
		var siatka = Dodaj<Siatka>(kamera);
		// Layers 10 and 13, buildings and map objects: 1024 | 8192 = 9216.
		siatka.maska = (1 << 10) | (1 << 13);
		siatka.rozmiarPola = 1;
		siatka.rozmiarSwiata = new Vector2(40, 30);
		var miniMapa = Dodaj<MiniMapa>(kamera);
		miniMapa.kolorDruzyny = new[] { new Color32(0, 0, 255, 255), new Color32(255, 0, 0, 255) };
		Dodaj<WyznaczanieDystansu>(kamera);
		Dodaj<StanPaska>(kamera);
		Dodaj<Zasoby>(kamera);
		var przygotowanie = Dodaj<ZasobyPrzygotowanie>(kamera);
		przygotowanie.budowa = rusztowanie;
		przygotowanie.pien = pien;
		przygotowanie.trup = trup;
		Dodaj<Rigidbody2D>(kamera);
		// A 14 by 11 box shifted 8 up in y; the Mgla child below gets the same box.
		Prostokat(kamera, new Vector2(14, 11)).offset = new Vector2(0, 8);
		var panel = Dodaj<Panel>(kamera);
		panel.layerMask = 1 << 13;
		GameObject mgla = Obiekt("Mgla", kamera.transform, warstwa: 9);
		mgla.transform.localRotation = Quaternion.identity;
		mgla.transform.position = kamera.transform.position;
		Dodaj<MglaWojny>(mgla);
		Dodaj<Renderer>(mgla);
		Prostokat(mgla, new Vector2(14, 11)).offset = new Vector2(0, 8);
		GameObject rog = Obiekt("Rog", mgla.transform);
		rog.transform.position = kamera.transform.position + new Vector3(-6.7f, 0.95f, 4.7f);

		// Interfejs.
		ObiektUI("Canvas", null, typeof(RectTransform));
		Transform swiat = ObiektUI("CanvasSwiat", null, typeof(RectTransform)).transform;
		GameObject status = ObiektUI("Status", swiat, typeof(Image));
		status.GetComponent<Image>().enabled = false;
		status.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 0.1f);
		Transform skalowanie = ObiektUI("CanvasSkalowanie", null, typeof(RectTransform)).transform;
		GameObject menu = ObiektUI("MenuPodreczne", skalowanie, typeof(Image));
		var menuPodreczne = Dodaj<MenuPodreczne>(menu);
		Przycisk(ObiektUI("NowaGra", menu.transform, typeof(Text)), menuPodreczne.NowaGra, "NEW GAME");
		Przycisk(ObiektUI("Poziom", menu.transform, typeof(Text)), menuPodreczne.Poziom, "");
		Przycisk(ObiektUI("Swiatlo", menu.transform, typeof(Text)), menuPodreczne.Swiatlo, "");
		Przycisk(ObiektUI("Zakoncz", menu.transform, typeof(Text)), menuPodreczne.Zakoncz, "QUIT");
		Transform statyczny = ObiektUI("CanvasSkalowanieStatic", null, typeof(RectTransform)).transform;
		ObiektUI("Napis", statyczny, typeof(Text)).SetActive(false);
		GameObject mapka = ObiektUI("Mapka", statyczny, typeof(Image));
		ObiektUI("Znacznik", mapka.transform, typeof(Image)).GetComponent<Image>().enabled = false;
		ObiektUI("Mieso", statyczny, typeof(Text));
		panel.komunikat = ObiektUI("Komunikat", statyczny, typeof(Text)).GetComponent<Text>();
		// Counters Zloto, Drewno and Zywnosc, in that order; they go to player 1's Surowce below.
		Text[] teksty = { Tekst(statyczny, "Zloto", "500"), Tekst(statyczny, "Drewno", "150"), Tekst(statyczny, "Zywnosc", "") };
		panel.poleZaznaczenia = ObiektUI("Zaznaczenie", statyczny, typeof(Image)).GetComponent<Image>();
		// tresc is null because Paski has an Image and no Text; a non-null value would be written
		// through a missing Text component.
		Przycisk(ObiektUI("Paski", statyczny, typeof(Image)), kamera.GetComponent<StanPaska>().Stan, null);

		// Cel, swiatla, mapa.
		GameObject cel = Obiekt("Cel", null, new Vector3(-10, -10, 0), "Neutralne", 12);
		Kolo(cel, 0.1f);
		GameObject swiatla = Obiekt("Swiatla");
		Dodaj<CyklDnia>(swiatla);
		GameObject dzien = Obiekt("Dzien", swiatla.transform);
		dzien.transform.localRotation = Quaternion.Euler(50, 40, 0);
		Dodaj<Light>(dzien);
		GameObject noc = Obiekt("Noc", swiatla.transform);
		Dodaj<Light>(noc).intensity = 0.3f;
		noc.SetActive(false);
		GameObject mapa = Obiekt("Mapa");
		Dodaj<ZZZ>(mapa);
		GameObject pozycje = Obiekt("Pozycje", mapa.transform);
		Obiekt("1", pozycje.transform, ratuszGracza);
		Obiekt("2", pozycje.transform, ratuszKomputera);
		Obiekt("2", Obiekt("Armia", mapa.transform).transform, new Vector3(28, 16, 0));
		GameObject dekoracja = Obiekt("0Dekoracja", mapa.transform, new Vector3(20, 15, 0));
		dekoracja.isStatic = true;
		Model(dekoracja).isStatic = true;
		var drzewa = new List<(int, int)>();
		// Two groves of 4 columns by 6 rows: x 3 to 6 with y 13 to 18, and x 34 to 37 with y 12 to
		// 17, giving 48 trees in all.
		for (int x = 3; x < 7; x++) for (int y = 13; y < 19; y++) drzewa.Add((x, y));
		for (int x = 34; x < 38; x++) for (int y = 12; y < 18; y++) drzewa.Add((x, y));
		foreach (var (x, y) in drzewa)
		{
			GameObject drzewo = Obiekt("Drzewo", mapa.transform, new Vector3(x, y, 0), "Drzewo", 13);
			Dodaj<Drzewo>(drzewo);
			Prostokat(drzewo, new Vector2(1, 1));
			Model(drzewo);
		}
		// A mine near each base, and a small one by the player's town hall that runs dry in a minute.
		foreach (var (p, zloto) in new[] { (new Vector3(15, 12, 0), 3000), (new Vector3(25, 18, 0), 3000), (new Vector3(14, 8, 0), 200) })
		{
			GameObject kopalnia = Obiekt("Kopalnia", mapa.transform, p, "Kopalnia", 13);
			Dodaj<Kopalnia>(kopalnia).zloto = zloto;
			Prostokat(kopalnia, new Vector2(3, 3));
			Dodaj<Obracanie>(Model(kopalnia)).sila = 2;
		}

		// Gracz i komputer: ratusz i trzech robotnikow; komputer przed obiektem Surowce/2.
		foreach (var (wlasciciel, ratusz, robotnicy) in new[] { ("1", ratuszGracza, 11f), ("2", ratuszKomputera, 29f) })
		{
			// The owner digit leads the name, so character 0 is the owner, which PoszukujWroga
			// compares, and character 2 is B for buildings, which RzucanieEfektow checks. For
			// example, "1" + "1B3P9Ratusz" gives "11B3P9Ratusz". The name is set again after
			// Postawiony so that it is exactly this.
			Postawiony(budynki[0], wlasciciel, ratusz).name = wlasciciel + "1B3P9Ratusz";
			for (int i = 0; i < 3; i++)
				Stworz(robotnik, wlasciciel, new Vector3(robotnicy, ratusz.y - 1 + i, 0)).name = wlasciciel + "1R3P3Robotnik";
		}
		GameObject zasoby = Obiekt("Surowce", tag: "Surowce");
		Dodaj<Surowce>(Obiekt("1", zasoby.transform)).surText = teksty;
		GameObject komputer = Obiekt("2", zasoby.transform);
		// An empty array rather than null, since the computer shows no counters.
		Dodaj<Surowce>(komputer).surText = new Text[0];
		var si = Dodaj<SI>(komputer);
		si.kolejkaBudynki = new[] { 1, 2, 5, 1, 3, 4, 1, 6, 2 };
		si.kolejkaJednostki = new[] { 0, 0, 1, 2, 1, 3, 0, 2, 1, 4, 1, 5, 2, 1, 3, 6, 1, 2 };
	}

	/// <summary>
	/// Copies the prefab at pozycja with no rotation and puts the owner in the tag as one
	/// character, which PociskZasieg compares with its own tag.
	/// </summary>
	static GameObject Stworz(GameObject prefabrykat, string wlasciciel, Vector3 pozycja)
	{
		var g = (GameObject)UnityEngine.Object.Instantiate(prefabrykat, pozycja, Quaternion.identity);
		g.tag = wlasciciel;
		return g;
	}

	/// <summary>A finished building of the owner, as Budowa leaves it: its parts switched on.</summary>
	public static GameObject Postawiony(GameObject prefabrykat, string wlasciciel, Vector3 pozycja)
	{
		GameObject g = Stworz(prefabrykat, wlasciciel, pozycja);
		g.name = wlasciciel + g.name;
		// Switches on the four parts Budynek leaves off when gotowy is false; every prefab made by
		// Budynek carries all four.
		foreach (Behaviour b in new Behaviour[] { g.GetComponent<Dane>(), g.GetComponent<Budynek>(), g.GetComponent<CircleCollider2D>(), g.GetComponent<Zdolnosc>() })
			b.enabled = true;
		return g;
	}

	static Text Tekst(Transform rodzic, string nazwa, string tresc)
	{
		var t = ObiektUI(nazwa, rodzic, typeof(Text)).GetComponent<Text>();
		t.text = tresc;
		return t;
	}

	static void Przycisk(GameObject g, UnityEngine.Events.UnityAction akcja, string tresc)
	{
		Dodaj<Button>(g).onClick.AddListener(akcja);
		if (tresc != null) g.GetComponent<Text>().text = tresc;
	}

	/// <summary>
	/// Window prefab with one Image child per button name and no Button components.
	/// </summary>
	static GameObject Okno(string nazwa, params string[] przyciski)
	{
		GameObject g = ObiektUI(nazwa, null, typeof(Image));
		foreach (string p in przyciski) ObiektUI(p, g.transform, typeof(Image));
		return Prefabrykat(g);
	}

	static GameObject Pocisk(string nazwa, float predkosc, GameObject efekt, bool grot)
	{
		GameObject g = Prefabrykat(Obiekt(nazwa, warstwa: 15));
		var p = Dodaj<Pocisk>(g);
		p.predkosc = predkosc;
		p.efekt = efekt;
		Dodaj<Rigidbody2D>(g);
		Kolo(g, 0.1f);
		if (grot) Model(g, "Grot");
		return g;
	}

	/// <summary>
	/// Every unit gets layer 8 unless another is given (11 for the gryf) and a body with a 0.3
	/// circle left off. It also gets Model/Cube art using teksturaKomputera, a ZnajdzCel child on
	/// layer 16, and an UjawnijWroga circle of 3 on layer 9, left off.
	/// </summary>
	static GameObject Jednostka(string nazwa, float[] staty, float zdrowie, float pancerz, int warstwa = 8)
	{
		GameObject g = Prefabrykat(Obiekt(nazwa, warstwa: warstwa));
		Dodaj<AI>(g).staty = staty;
		var dane = Dodaj<Dane>(g);
		dane.zdrowie = zdrowie;
		dane.pancerz = pancerz;
		dane.wielkoscPaska = 0.6f;
		Dodaj<Rigidbody2D>(g);
		Kolo(g, 0.3f, false);
		GameObject model = Obiekt("Model", g.transform);
		Dodaj<Animation>(model);
		Dodaj<ZmianaTekstury>(Model(model, "Cube")).tekstura = new Texture[] { teksturaKomputera };
		GameObject znajdzCel = Obiekt("ZnajdzCel", g.transform, warstwa: 16);
		Dodaj<ZnajdzCel>(znajdzCel);
		Kolo(znajdzCel, 0.15f);
		GameObject ujawnij = Obiekt("UjawnijWroga", g.transform, warstwa: 9);
		Dodaj<UjawnijWroga>(ujawnij);
		Kolo(ujawnij, 3, false);
		return g;
	}

	/// <summary>
	/// Adds a PoszukujWroga circle of 4.5 on layer 9 and a weapon child named after atak, whose
	/// circle radius is zasieg.
	/// </summary>
	static GameObject Zolnierz(string nazwa, float[] staty, float zdrowie, float pancerz, string atak, float zasieg, int warstwa = 8)
	{
		GameObject g = Jednostka(nazwa, staty, zdrowie, pancerz, warstwa);
		GameObject szukaj = Obiekt("PoszukujWroga", g.transform, warstwa: 9);
		Dodaj<PoszukujWroga>(szukaj);
		Kolo(szukaj, 4.5f);
		GameObject bron = Obiekt(atak, g.transform, warstwa: 9);
		// The type is looked up by name in the assembly called Gra; a name not found there makes
		// Type.GetType return null.
		bron.AddComponent(Type.GetType(atak + ", Gra"));
		Kolo(bron, zasieg);
		Dodaj<AudioSource>(bron);
		// Ranged attacks get a Wylot child at local (0.3, 0, -0.3), turned 90 degrees about y;
		// melee gets none.
		if (atak != "BliskiZasieg")
			Obiekt("Wylot", bron.transform, new Vector3(0.3f, 0, -0.3f)).transform.localRotation = Quaternion.Euler(0, 90, 0);
		return g;
	}

	static GameObject Budynek(string nazwa, bool gotowy, float promien, float zdrowie, GameObject okno, float[] czasy, GameObject[] szkolenia, int zywnosc)
	{
		GameObject g = Prefabrykat(Obiekt(nazwa, warstwa: 10));
		var dane = Dodaj<Dane>(g);
		dane.zdrowie = zdrowie;
		dane.pancerz = 20;
		dane.wielkoscPaska = 1.5f;
		var budynek = Dodaj<Budynek>(g);
		budynek.czasBudowy = czasy;
		budynek.szkolenia = szkolenia;
		var kolo = Kolo(g, promien);
		var zdolnosc = Dodaj<Zdolnosc>(g);
		zdolnosc.oknoZdolnosci = okno;
		// Only Ratusz (10), Twierdza (15) and Farma (8) have zywnosc above 0 and so get a
		// WartoscSurowca.
		if (zywnosc > 0) Dodaj<WartoscSurowca>(g).wartosc = zywnosc;
		// With gotowy false these four stay off; Postawiony switches them on for a placed
		// building.
		dane.enabled = budynek.enabled = kolo.enabled = zdolnosc.enabled = gotowy;
		GameObject ujawnij = Obiekt("UjawnijWroga", g.transform, warstwa: 9);
		Dodaj<UjawnijWroga>(ujawnij);
		Kolo(ujawnij, 3, false);
		Model(g);
		return g;
	}

	// ---- scena "Edytor" ----

	static void Edytor()
	{
		// Only the prefabs are reset. Warstwy is not called, so the layer collision table keeps
		// whatever was set before.
		Schowek();
		GameObject pole = Prefabrykat(Obiekt("PoleBudowy", tag: "Neutralne"));
		Dodaj<Renderer>(pole);
		GameObject trawa = Prefabrykat(Obiekt("Trawa", tag: "Neutralne"));
		Dodaj<Renderer>(trawa);
		GameObject droga = Prefabrykat(Obiekt("Droga", tag: "Neutralne"));
		Dodaj<Renderer>(droga);
		Model(droga, "Znak");
		var obiekty = new List<GameObject> { trawa, droga };
		// Ten objects, one for each of the keys Alpha0-Alpha9.
		foreach (string nazwa in new[] { "0Drzewo", "1Kopalnia", "Skala", "0Krzak", "Glaz", "Ruiny", "Most", "Pomnik" })
		{
			GameObject g = Prefabrykat(Obiekt(nazwa));
			Prostokat(g, new Vector2(0.9f, 0.9f));
			Model(g);
			obiekty.Add(g);
		}
		GameObject kamera = Obiekt("Main Camera", null, new Vector3(9.5f, 5.5f, -10), "MainCamera");
		Dodaj<Camera>(kamera).orthographicSize = 7;
		var edytor = Dodaj<EdytorMap>(kamera);
		edytor.nazwaMapy = "Mapa1";
		edytor.rozmiarMapy = new Vector2(20, 12);
		edytor.rozmiarPola = 1;
		edytor.obiekty = obiekty.ToArray();
		edytor.poleBudowa = pole;
		edytor.lustro = 1;
		foreach (string nazwa in new[] { "Canvas", "CanvasSwiat", "CanvasSkalowanie", "CanvasSkalowanieStatic" })
			ObiektUI(nazwa, null, typeof(RectTransform));
	}
}
