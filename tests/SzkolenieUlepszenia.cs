/*
 * Covers training in the barracks and the town hall, forge upgrades and the town hall's rebuild
 * into a fortress. Postaw places the player's buildings, and Wybierz with Przycisk selects a
 * building and presses a slot of its window. Results are read from the gold, food and message
 * labels, from the slot images, from units found by name and from the Surowce fields of player 1.
 * Several tests set resources directly to reach shortage messages or a given upgrade level
 * quickly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Training, forge upgrades, fortress.</summary>
public class SzkolenieUlepszenia : Rozgrywka
{
	/// <summary>
	/// The barracks position, which one test also uses for the forge.
	/// </summary>
	static readonly Vector3 koszary = new Vector3(13, 14, 0);

	/// <summary>
	/// Boxes a 2 by 2 area centred on the building so that the selection picks it.
	/// </summary>
	static void Wybierz(Vector3 budynek) => Zaznacz(budynek - new Vector3(1, 1, 0), budynek + new Vector3(1, 1, 0));

	[Fact]
	public void KoszarySzkolaPlacaIPokazujaLicznikiBlokadyZamykaja()
	{
		Graj("wait 1");
		Postaw("1B0P5Koszary", koszary);
		Graj("frames 3");
		Wybierz(koszary);
		Transform okno = GameObject.Find("CanvasSkalowanieStatic/SzkolenieKoszary(Clone)").transform;
		// With no forge standing, slot 1 has no Image, and pressing it costs nothing.
		Assert.Null(okno.GetChild(1).GetComponent<Image>());
		// Przycisk(1) clicks at x = 1280 × (0.245 + 0.089), about 427, and y 60.
		Przycisk(1);
		Assert.Equal("500", Tekst("Zloto"));
		// Two presses of slot 0 queue two units, which takes gold from 500 to 380 and food from
		// 5/10 to 7/10.
		Przycisk(0);
		Przycisk(0);
		Assert.Equal("380", Tekst("Zloto"));
		Assert.Equal("7/10", Tekst("Zywnosc"));
		SzkolenieJednostek szkolenie = okno.GetComponent<SzkolenieJednostek>();
		Assert.Equal("2", szkolenie.teksty[0].text);
		Graj("wait 3");
		// teksty[0] shows 2 queued units, and after three seconds the label at szkolenie.id reads
		// 5.
		Assert.Equal("5", szkolenie.teksty[szkolenie.id].text);
		Graj("wait 6");
		GameObject miecznik = GameObject.Find("11J0N30Miecznik(Clone)");
		// Unity's Vector3 == compares approximately, so the first unit appears at (13, 13), one
		// below the barracks, tagged for player 1.
		Assert.True(new Vector3(13, 13, 0) == miecznik.transform.position);
		Assert.Equal("1", miecznik.tag);
		Assert.Equal("1", szkolenie.teksty[0].text);
		Graj("wait 8");
		Assert.Equal(2, Wszystkie("1", "J").Length);
		// Gold at 10, and then food at 10, bring up the two shortage messages in turn.
		Gracz.surowiec[0] = 10;
		Przycisk(0);
		Assert.Equal("Not enough gold!(50G)", Tekst("Komunikat"));
		Gracz.surowiec[0] = 500;
		Gracz.zywnosc = 10;
		Przycisk(0);
		Assert.Equal("Not enough food!(1)", Tekst("Komunikat"));
		// A click high on the screen, away from the bar, closes the window, and the destroyed
		// Transform then tests false.
		Graj("mouse 640 500\npress 0\nframes 1\nrelease 0\nframes 1");
		Assert.False(okno);
		BezBledow();
	}

	[Fact]
	public void KuzniaOdblokowujeLucznikaKtoremuMozeBrakowacDrewna()
	{
		Graj("wait 1");
		Postaw("1B0P5Kuznia", new Vector3(15, 6, 0));
		Postaw("1B0P5Koszary", koszary);
		Graj("frames 3");
		Wybierz(koszary);
		Assert.NotNull(GameObject.Find("CanvasSkalowanieStatic/SzkolenieKoszary(Clone)").transform.GetChild(1).GetComponent<Image>());
		Gracz.surowiec[1] = 10;
		Przycisk(1);
		Assert.Equal("Not enough lumber!(20)", Tekst("Komunikat"));
	}

	[Fact]
	public void KuzniaDodajeAtakIPancerzStojacymINowymJednostkom()
	{
		Graj("wait 1");
		Vector3 kuznia = new Vector3(13, 14, 0);
		Postaw("1B0P5Kuznia", kuznia);
		Graj("frames 3");
		Wybierz(kuznia);
		Przycisk(0);
		Przycisk(0);
		// The second press comes while the first upgrade is running, so it is refused with Wait!
		// and only the first one's 100 gold is taken.
		Assert.Equal("Wait!", Tekst("Komunikat"));
		Assert.Equal("400", Tekst("Zloto"));
		// The level ends while a worker walks to its building site.
		Graj("wait 7");
		// A box around one worker selects it, and slot 1 with the right-click gives it a building
		// site to walk to.
		Zaznacz(new Vector3(10.8f, 7.8f, 0), new Vector3(11.2f, 8.2f, 0));
		Przycisk(1);
		Graj("wait 0.2");
		Wyslij(new Vector3(9, 16, 0));
		Graj("wait 3.5");
		GameObject robotnik = GameObject.Find("11R3P3Robotnik");
		Assert.Equal(5.5f, robotnik.GetComponent<AI>().staty[0], 3);
		Assert.Equal(0, robotnik.GetComponent<Dane>().pancerz);
		Wybierz(kuznia);
		Transform okno = GameObject.Find("CanvasSkalowanieStatic/UlepszeniaKuznia(Clone)").transform;
		Assert.False(okno.GetChild(0).GetComponent<Image>().enabled);
		Assert.True(okno.GetChild(1).GetComponent<Image>().enabled);
		// Slot 1 raises armour: 10.5 s later the worker has 12 while its attack stays at 5.5.
		Przycisk(1);
		Graj("wait 10.5");
		Assert.Equal(12, robotnik.GetComponent<Dane>().pancerz);
		Assert.Equal(5.5f, robotnik.GetComponent<AI>().staty[0], 3);
		Assert.True(okno.GetChild(4).GetComponent<Image>().enabled);
		// A worker trained at the town hall after the upgrade starts with the same attack and
		// armour.
		Wybierz(Sceny.ratuszGracza);
		Przycisk(0);
		Graj("wait 10.5");
		GameObject nowy = GameObject.Find("11R3P3Robotnik(Clone)");
		Assert.Equal(5.5f, nowy.GetComponent<AI>().staty[0], 3);
		Assert.Equal(12, nowy.GetComponent<Dane>().pancerz);
		// Setting level 2 and topping up resources lets one more slot 0 upgrade reach level 3,
		// after which slots 0 to 2 show no image.
		Gracz.stanRozbudowy[3] = 2;
		Gracz.surowiec[0] = Gracz.surowiec[1] = 500;
		Wybierz(kuznia);
		okno = GameObject.Find("CanvasSkalowanieStatic/UlepszeniaKuznia(Clone)").transform;
		Przycisk(0);
		Graj("wait 21");
		Assert.Equal(3, Gracz.stanRozbudowy[3]);
		for (int i = 0; i < 3; i++) Assert.False(okno.GetChild(i).GetComponent<Image>().enabled);
		BezBledow();
	}

	[Fact]
	public void ZburzonyRatuszZabieraRusztowanie()
	{
		Graj("wait 1");
		Postaw("1B0P5Koszary", koszary);
		Graj("frames 3");
		// 400 lumber, with the starting gold, covers the rebuild that slot 1 starts.
		Gracz.surowiec[1] = 400;
		Wybierz(Sceny.ratuszGracza);
		Przycisk(1);
		Graj("wait 5");
		// Destroying the old town hall in the middle of the rebuild also removes the scaffold
		// within two frames.
		GameObject.Find("11B3N9Ratusz").GetComponent<Dane>().Zaatakowano(100000);
		Graj("frames 2");
		Assert.Null(GameObject.Find("Rusztowanie(Clone)"));
	}

	[Fact]
	public void RatuszStajeSieTwierdzaOdblokowujacaKoszary()
	{
		// The town hall is the player's only building.
		Graj("wait 1");
		Gracz.surowiec[1] = 400;
		Wybierz(Sceny.ratuszGracza);
		// While the worker from slot 0 trains, slot 1 is refused with Wait: gold drops from 500 to
		// 450 and lumber stays at 400.
		Przycisk(0);
		Przycisk(1);
		Assert.Equal("Wait", Tekst("Komunikat"));
		Assert.Equal(new[] { 450, 400 }, Gracz.surowiec);
		Graj("wait 11");
		Gracz.surowiec[0] = 500;
		Gracz.surowiec[1] = 400;
		// With resources reset, the rebuild is accepted: gold falls from 500 to 200 and the
		// training window closes.
		Przycisk(1);
		Assert.Equal("200", Tekst("Zloto"));
		Assert.Null(GameObject.Find("CanvasSkalowanieStatic/SzkolenieRatusz(Clone)"));
		Graj("frames 1");
		Assert.NotNull(GameObject.Find("Rusztowanie(Clone)"));
		Assert.NotNull(GameObject.Find("11B3N9Ratusz"));
		// After 121 s the fortress stands at the town hall's place, the old hall and scaffold are
		// gone, and the fortress is the only building listed.
		Graj("wait 121");
		GameObject twierdza = GameObject.Find("11B3P9Twierdza(Clone)");
		Assert.True(Sceny.ratuszGracza == twierdza.transform.position);
		Assert.Null(GameObject.Find("11B3N9Ratusz"));
		Assert.Null(GameObject.Find("Rusztowanie(Clone)"));
		Assert.Equal(1, Gracz.stanRozbudowy[0]);
		Assert.Equal(twierdza, Assert.Single(Gracz.posiadaneBudynki));
		Assert.Null(GameObject.Find("CanvasSkalowanieStatic/Napis"));
		Postaw("1B0P5Koszary", koszary);
		Graj("frames 3");
		Wybierz(koszary);
		// Barracks placed after the rebuild have an image in slot 2.
		Assert.NotNull(GameObject.Find("CanvasSkalowanieStatic/SzkolenieKoszary(Clone)").transform.GetChild(2).GetComponent<Image>());
		BezBledow();
	}
}
