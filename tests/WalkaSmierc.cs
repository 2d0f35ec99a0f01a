/*
 * Exercises fighting and dying: units made with Jednostka get tag 2 for the computer or tag 1 for
 * the player. After waits, the test reads their Dane health, their AI stats and the effect objects
 * that appear. Several tests call Dane.Zaatakowano directly, and before measuring damage they set
 * staty[2] to 0 on the units they place. The computer's SI, found under Surowce/2, is checked for
 * how its army list and building queue respond when units and buildings are lost.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Combat, death, effects.</summary>
public class WalkaSmierc : Rozgrywka
{
	[Fact]
	public void ZolnierzeKazdegoRodzajuZnajdujaWrogowIZabijajaIch()
	{
		Graj("wait 1");
		// Two swordsmen and a hero for the computer near (20, 16) face five player units of
		// different kinds, lined up 0.7 apart at x 24.
		GameObject[] wrogowie = { Jednostka("1J0N30Miecznik", new Vector3(20, 16, 0), "2"), Jednostka("1J0N30Miecznik", new Vector3(20, 17, 0), "2"), Jednostka("1H0N40Bohater", new Vector3(21, 16, 0), "2") };
		string[] rodzaje = { "1J0N30Miecznik", "1J0N41Lucznik", "1J0N42Mag", "1J0N52Katapulta", "1H0N40Bohater" };
		for (int i = 0; i < rodzaje.Length; i++) Jednostka(rodzaje[i], new Vector3(24, 14.5f + i * 0.7f, 0), "1");
		var widziane = new HashSet<string>();
		// 15 × 60 = 900 single frames, checking after each one which projectile and effect objects
		// exist at that moment.
		for (int i = 0; i < 15 * 60; i++)
		{
			Graj("frames 1");
			foreach (string p in new[] { "Strzala(Clone)", "Blysk(Clone)", "Kamien(Clone)", "Wybuch(Clone)", "Spowolnienie(Clone)" })
				if (GameObject.Find(p)) widziane.Add(p);
		}
		// Every enemy is destroyed, all five effect kinds were seen at least once, and the
		// computer's army list is empty.
		Assert.All(wrogowie, w => Assert.False(w));
		Assert.Equal(5, widziane.Count);
		Assert.Empty(Komponent<SI>("Surowce/2").armia);
		BezBledow();
	}

	[Fact]
	public void PancerzZmniejszaObrazeniaABezczynnyTrafionySzukaNapastnika()
	{
		Graj("wait 1");
		GameObject wrog = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2");
		Graj("wait 2");
		Dane dane = wrog.GetComponent<Dane>();
		dane.pancerz = 100;
		// A hit of 40 on a swordsman with armour 100 leaves its health at 100.
		dane.Zaatakowano(40);
		Assert.Equal(100, dane.zdrowie);
		CircleCollider2D zasieg = wrog.transform.Find("PoszukujWroga").GetComponent<CircleCollider2D>();
		// After the hit the search radius is 9, and two seconds later it is back to 4.5.
		Assert.Equal(9, zasieg.radius);
		Graj("wait 2");
		Assert.Equal(4.5f, zasieg.radius);
	}

	[Fact]
	public void PociskZasiegRaniWszystkichWrogowWokolWybuchuSlabiejDalej()
	{
		Graj("wait 1");
		GameObject blizszy = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2"), dalszy = Jednostka("1J0N30Miecznik", new Vector3(28.8f, 16, 0), "2");
		GameObject swoj = Jednostka("1J0N30Miecznik", new Vector3(27, 16.6f, 0), "1");
		foreach (GameObject g in new[] { blizszy, dalszy, swoj }) g.GetComponent<AI>().staty[2] = 0;
		Graj("wait 2");
		// The stone is placed by hand over the nearer enemy and tagged for player 1. Aplikuj is
		// given 40 and that same point, and predkosc 0 keeps the stone in place.
		var kamien = (GameObject)Object.Instantiate(Sceny.prefabrykaty["Kamien"], new Vector3(28, 16, 0), Quaternion.Euler(0, 90, 0));
		kamien.tag = "1";
		kamien.GetComponent<PociskZasieg>().Aplikuj(40, new Vector3(28, 16, 0));
		kamien.GetComponent<PociskZasieg>().predkosc = 0;
		Graj("wait 1");
		// Damage is measured from the starting health of 120: the nearer enemy takes more than the
		// farther one, the farther one takes some, and the player's own unit takes none.
		float[] rany = { 120 - blizszy.GetComponent<Dane>().zdrowie, 120 - dalszy.GetComponent<Dane>().zdrowie };
		Assert.True(rany[0] > rany[1] && rany[1] > 0, string.Join(",", rany));
		Assert.Equal(120, swoj.GetComponent<Dane>().zdrowie);
		Assert.NotNull(GameObject.Find("Wybuch(Clone)"));
	}

	[Fact]
	public void WiezaStrzelaDoPierwszegoWrogaWZasiegu()
	{
		Graj("wait 1");
		Postaw("1B0N7Wieza", new Vector3(24, 16, 0));
		GameObject pierwszy = Jednostka("1J0N30Miecznik", new Vector3(27, 16, 0), "2");
		Graj("frames 5");
		// The second enemy appears five frames after the first, and after 0.8 s only the first has
		// lost 14 health.
		GameObject drugi = Jednostka("1J0N30Miecznik", new Vector3(27.5f, 16.8f, 0), "2");
		foreach (GameObject g in new[] { pierwszy, drugi }) g.GetComponent<AI>().staty[2] = 0;
		Graj("wait 0.8");
		Assert.Equal(120 - 14, pierwszy.GetComponent<Dane>().zdrowie);
		Assert.Equal(120, drugi.GetComponent<Dane>().zdrowie);
	}

	[Fact]
	public void PolegliZostawiajaZwlokiABohaterRozplywaSie()
	{
		Graj("wait 1");
		GameObject zolnierz = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2"), bohater = Jednostka("1H0N40Bohater", new Vector3(27, 16, 0), "2");
		Graj("wait 2");
		SI si = Komponent<SI>("Surowce/2");
		Assert.Equal(2, si.armia.Count);
		Transform model = zolnierz.transform.Find("Model"), modelBohatera = bohater.transform.Find("Model");
		zolnierz.GetComponent<Dane>().Zaatakowano(1000);
		bohater.GetComponent<Dane>().Zaatakowano(1000);
		// The death animation is already playing straight after the lethal hit, before any frame
		// has run.
		Assert.Equal("Szkielet|death", model.GetComponent<Animation>().playing);
		// One frame later the soldier's object is gone and the army list is empty, while its model
		// remains with an enabled Zwloki on its parent.
		Graj("frames 1");
		Assert.False(zolnierz);
		Assert.Empty(si.armia);
		Assert.True(model.parent.GetComponent<Zwloki>().enabled);
		float z = model.position.z;
		// After 2.5 s the corpse's z has grown and the hero's model plays dissipate. Two seconds
		// later both models are gone.
		Graj("wait 2.5");
		Assert.True(model.position.z > z);
		Assert.Equal("Szkielet|dissipate", modelBohatera.GetChild(0).GetComponent<Animation>().playing);
		Graj("wait 2");
		Assert.False(model);
		Assert.False(modelBohatera);
		BezBledow();
	}

	[Fact]
	public void UtraconyBudynekKomputeraWracaDoKolejkiIWywolujeAlarm()
	{
		Graj("wait 1");
		GameObject farma = Postaw("1B0N4Farma", new Vector3(35.5f, 24.5f, 0), "2");
		farma.GetComponent<Dane>().kolejkaMiejsce = 2;
		farma.GetComponent<Dane>().kolejkaWartosc = 5;
		GameObject zolnierz = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2");
		Graj("wait 2");
		SI si = Komponent<SI>("Surowce/2");
		// Slot 2 is set to -1, so losing the farm writes its kolejkaWartosc of 5 back into that
		// slot at once.
		si.kolejkaBudynki[2] = -1;
		farma.GetComponent<Dane>().Zaatakowano(10000);
		Assert.Equal(5, si.kolejkaBudynki[2]);
		// The same loss makes wladanaArmia the armia list itself, and a second later the soldier
		// is moving.
		Assert.Same(si.armia, si.wladanaArmia);
		Graj("frames 1");
		Assert.False(farma);
		Assert.DoesNotContain(farma, Komponent<Surowce>("Surowce/2").posiadaneBudynki);
		Graj("wait 1");
		Assert.True(zolnierz.GetComponent<AI>().ruch);
	}

	[Fact]
	public void TwierdzaKomputeraPrzejmujeMiejsceRatuszaWKolejce()
	{
		Graj("wait 1");
		Postaw("1B0N4Farma", new Vector3(35.5f, 24.5f, 0), "2");
		GameObject ratusz = GameObject.Find("21B3P9Ratusz");
		// Place 3 and value 0 on the computer's town hall before the rebuild: the fortress
		// inherits place 3 while the prefab keeps 0, and losing the fortress writes 0 into slot 3.
		ratusz.GetComponent<Dane>().kolejkaMiejsce = 3;
		ratusz.GetComponent<Dane>().kolejkaWartosc = 0;
		ratusz.GetComponent<BudowlaModernizacja>().RozpocznijModernizacje();
		Graj("wait 121");
		GameObject twierdza = GameObject.Find("21B3P9Twierdza(Clone)");
		Assert.Equal(3, twierdza.GetComponent<Dane>().kolejkaMiejsce);
		Assert.Equal(0, Sceny.prefabrykaty["1B3P9Twierdza"].GetComponent<Dane>().kolejkaMiejsce);
		SI si = Komponent<SI>("Surowce/2");
		si.kolejkaBudynki[3] = -1;
		twierdza.GetComponent<Dane>().Zaatakowano(100000);
		Assert.Equal(0, si.kolejkaBudynki[3]);
	}

	[Fact]
	public void EfektZmieniaStatystykiNaSwojCzasAWybuchRosnieIZnika()
	{
		Graj("wait 1");
		GameObject cel = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2");
		Graj("wait 2");
		RzucanieEfektow rzucajacy = Jednostka("1J0N42Mag", new Vector3(10, 4, 0), "1").transform.Find("RzucanieEfektow").GetComponent<RzucanieEfektow>();
		Graj("frames 2");
		// The mage's effect is accepted on the enemy swordsman and refused on the computer's town
		// hall.
		Assert.True(rzucajacy.RzucEfekt(cel.transform));
		Assert.False(rzucajacy.RzucEfekt(GameObject.Find("21B3P9Ratusz").transform));
		Graj("frames 2");
		// Two frames later staty[2] has dropped from 0.035 to 0.0175. Five seconds later it is
		// back and the effect object is gone.
		Assert.Equal(0.0175f, cel.GetComponent<AI>().staty[2], 4);
		Graj("wait 5");
		Assert.Equal(0.035f, cel.GetComponent<AI>().staty[2], 4);
		Assert.Null(GameObject.Find("Spowolnienie(Clone)"));

		var wybuch = (GameObject)Object.Instantiate(Sceny.prefabrykaty["Wybuch"], Vector3.zero, Quaternion.identity);
		Light swiatlo = wybuch.transform.GetChild(0).GetComponent<Light>();
		Graj("wait 0.5");
		// Half a second after it appears, the explosion's light has range 20 and intensity 1, and
		// the object is destroyed by 1.1 s.
		Assert.Equal(20, swiatlo.range, 3);
		Assert.Equal(1, swiatlo.intensity, 3);
		Graj("wait 0.6");
		Assert.False(wybuch);
	}
}
