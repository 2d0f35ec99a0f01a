/*
 * Drives the pause menu, the end of a game, the day and night cycle, a few scene details and two
 * public calls, Panel.Lista and Wymagania.SzkolJednostke, through the Rozgrywka helpers, which
 * load scene Gra afresh for each test. Each test feeds input lines to Graj and then reads scene
 * objects, PlayerPrefs, Time.timeScale or component fields to check what the game did.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Pause menu, end of game, day and night, small scripts, public calls.</summary>
public class MenuKoniecInne : Rozgrywka
{
	/// <summary>
	/// Usable only while the pause menu is open, since Find returns null once it is closed.
	/// </summary>
	static string Menu(int i) => GameObject.Find("CanvasSkalowanie/MenuPodreczne").transform.GetChild(i).GetComponent<Text>().text;

	[Fact]
	public void PauzaPoziomCienieNowaGraIWyjscie()
	{
		// Units walking when the game is paused stand still until it resumes.
		Graj("wait 1");
		Zaznacz(new Vector3(10.5f, 7.5f, 0), new Vector3(11.5f, 10.5f, 0));
		Wyslij(new Vector3(5, 8.5f, 0));
		// The menu opens half a second into the walk, and frames 1 lets the key be handled before
		// the time scale is read.
		Graj("wait 0.5\nkey Escape\nframes 1");
		Assert.Equal(0, Time.timeScale);
		// The positions are copied into an array, so the later comparison sees the values from the
		// moment of the pause.
		Vector3[] pozycje = Panel.zaznaczoneJednostki.ConvertAll(r => r.transform.position).ToArray();
		Graj("wait 1");
		Assert.Equal(pozycje, Panel.zaznaczoneJednostki.ConvertAll(r => r.transform.position).ToArray());
		Assert.Equal("DIFFICULITY: MEDIUM", Menu(1));
		var poziomy = new List<string>();
		var mnozniki = new List<float>();
		// Five presses starting from MEDIUM go once round all five levels and end on MEDIUM again,
		// recording each label and the computer's multiplier.
		for (int i = 0; i < 5; i++)
		{
			Graj("button Poziom");
			poziomy.Add(Menu(1));
			mnozniki.Add(Komponent<Surowce>("Surowce/2").mnoznik);
		}
		// Substring(13) drops the 13-character prefix "DIFFICULITY: " and leaves the level name.
		Assert.Equal(new[] { "HARD", "VERY HARD", "VERY EASY", "EASY", "MEDIUM" }, poziomy.ConvertAll(p => p.Substring(13)));
		Assert.Equal(new[] { 1.5f, 2, 0.5f, 0.75f, 1 }, mnozniki);
		// A sixth Poziom press moves MEDIUM to HARD, which is why the multiplier stays 1.5 after
		// the new game and after the reload.
		Graj("button Poziom\nbutton Swiatlo");
		Assert.Equal("SHADOWS: OFF", Menu(2));
		Assert.Contains("shadows=None", Ekran("Swiatla/Dzien"));
		Assert.Equal("31", PlayerPrefs.GetString("ustawienia"));
		Graj("key Escape\nframes 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Null(GameObject.Find("CanvasSkalowanie/MenuPodreczne"));
		Graj("key Escape\nframes 1\nbutton NowaGra\nframes 2");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1.5f, Komponent<Surowce>("Surowce/2").mnoznik);
		Assert.Equal(LightShadows.None, Komponent<Light>("Swiatla/Dzien").shadows);
		// The next run of the program reads the settings back.
		PlayerLoop.Reset();
		PlayerLoop.Load("Gra");
		Graj("frames 2");
		Assert.Equal(1.5f, Komponent<Surowce>("Surowce/2").mnoznik);
		Assert.Equal(LightShadows.None, Komponent<Light>("Swiatla/Dzien").shadows);
		Graj("key Escape\nframes 1\nbutton Zakoncz");
		Assert.True(PlayerLoop.Quitting);
	}

	[Fact]
	public void UtrataOstatniegoBudynkuKonczyGreIPoDwochSekundachZaczynaNowa()
	{
		Graj("wait 1");
		// Damage far above any health value destroys the player's town hall, and the next frame
		// shows a red DEFEATED! label and stops time.
		Komponent<Dane>("11B3P9Ratusz").Zaatakowano(100000);
		Graj("frames 1");
		Text napis = GameObject.Find("CanvasSkalowanieStatic/Napis").GetComponent<Text>();
		Assert.Equal("DEFEATED!", napis.text);
		Assert.Equal(new Color(1, 0, 0, 1), napis.color);
		Assert.Equal(0, Time.timeScale);
		// Just past the two-second delay, a new game has begun: the town hall exists again and the
		// label is gone.
		Graj("wait 2.1");
		Assert.NotNull(GameObject.Find("11B3P9Ratusz"));
		Assert.Null(GameObject.Find("CanvasSkalowanieStatic/Napis"));
		Graj("wait 1");
		Assert.Equal(1, Time.timeScale);
		// The same blow to the town hall tagged 2, the computer's, gives VICTORY! instead.
		Komponent<Dane>("21B3P9Ratusz").Zaatakowano(100000);
		Graj("frames 1");
		Assert.Equal("VICTORY!", Tekst("Napis"));
	}

	[Fact]
	public void CyklDniaObracaSlonceIWlaczaNoc()
	{
		Transform dzien = GameObject.Find("Swiatla/Dzien").transform;
		// The computer attacks after about 160 s; the town hall stands through the day.
		Komponent<Dane>("11B3P9Ratusz").zdrowie = 1e9f;
		// Just past 400 s the night light exists. A second later the day light's rotation is no
		// longer 50 degrees, and by 405 s the day light is off.
		Graj("wait 400.1");
		Assert.NotNull(GameObject.Find("Swiatla/Noc"));
		Graj("wait 1");
		// The precision argument of 1 compares the two values rounded to one decimal.
		Assert.NotEqual(50, dzien.localRotation.eulerAngles.x, 1);
		Graj("wait 4");
		Assert.False(dzien.GetComponent<Light>().enabled);
		// By about 605 s the day light is on again, and three seconds later the night object is
		// gone.
		Graj("wait 200");
		Assert.True(dzien.GetComponent<Light>().enabled);
		Graj("wait 3");
		Assert.Null(GameObject.Find("Swiatla/Noc"));
	}

	[Fact]
	public void ObracanieTeksturaKomputeraIRuchomaDekoracja()
	{
		Graj("wait 1");
		Transform mapa = GameObject.Find("Mapa").transform;
		var modele = new List<Transform>();
		// Takes child 0 of every Kopalnia under Mapa, in scene order, so the test needs at least
		// two mines.
		for (int i = 0; i < mapa.childCount; i++)
			if (mapa.GetChild(i).name == "Kopalnia") modele.Add(mapa.GetChild(i).GetChild(0));
		Assert.NotEqual(0, modele[0].eulerAngles.y);
		Assert.Equal(0, modele[1].eulerAngles.y);
		// The second mine's model turns only after the camera has scrolled diagonally for two
		// seconds.
		Graj("axis Horizontal 1\naxis Vertical 1\nwait 2\naxis Horizontal 0\naxis Vertical 0\nframes 1");
		Assert.NotEqual(0, modele[1].eulerAngles.y);
		Assert.Equal("Komputer", Komponent<Renderer>("21R3P3Robotnik/Model/Cube").material.mainTexture.name);
		Assert.Null(Komponent<Renderer>("11R3P3Robotnik/Model/Cube").material.mainTexture);
		Transform dekoracja = mapa.Find("0Dekoracja");
		Assert.False(dekoracja.gameObject.isStatic);
		Assert.False(dekoracja.GetChild(0).gameObject.isStatic);
	}

	[Fact]
	public void ListaRangujeOdlegloscIWymaganiaPlacaZaJednostkeRasy1()
	{
		Graj("wait 1");
		var obiekty = new List<GameObject> { new GameObject("A"), new GameObject("B"), new GameObject("C") };
		obiekty[0].transform.position = new Vector3(3, 0, 0);
		obiekty[1].transform.position = new Vector3(0, 1, 0);
		obiekty[2].transform.position = new Vector3(0, -2, 0);
		// The indices are ordered by distance from the origin: C is 2 away, B 1 and A 3, so the
		// result is 2, 0, 1.
		Assert.Equal(new[] { 2, 0, 1 }, Panel.Lista(obiekty, Vector2.zero));
		var wymagania = new GameObject("Wymagania").AddComponent<Wymagania>();
		// With one cost entry of 60, 20 and 1, the starting 500 gold, 150 lumber and food 5 become
		// 440, 130 and 6.
		wymagania.kosztJednostkiLudzie = new[] { new Vector3(60, 20, 1) };
		Assert.True(wymagania.SzkolJednostke(1, 0, "1"));
		Assert.Equal(new[] { 440, 130 }, Gracz.surowiec);
		Assert.Equal(6, Gracz.zywnosc);
		// With 10 lumber, below the 20 required, training is refused and no resources are taken.
		Gracz.surowiec[1] = 10;
		Assert.False(wymagania.SzkolJednostke(1, 0, "1"));
		Assert.Equal(new[] { 440, 10 }, Gracz.surowiec);
		// Race 2 is accepted with the same 10 lumber that blocked race 1.
		Assert.True(wymagania.SzkolJednostke(2, 0, "1"));
	}
}
