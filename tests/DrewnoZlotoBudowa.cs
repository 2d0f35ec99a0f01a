using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Lumber, gold, building, messages.</summary>
public class DrewnoZlotoBudowa : Rozgrywka
{
	static readonly Vector3 robotnicyOd = new Vector3(10.5f, 7.5f, 0), robotnicyDo = new Vector3(11.5f, 10.5f, 0);
	static Siatka Siatka => Komponent<Siatka>("Main Camera");

	[Fact]
	public void RobotnicyRabiaDrzewaIZanosza50()
	{
		Graj("wait 1");
		Zaznacz(robotnicyOd, robotnicyDo);
		Wyslij(new Vector3(5, 14, 0));
		Graj("wait 30");
		// Passing the town hall on the way, empty-handed, hands nothing in and sends nobody off.
		Assert.All(Panel.zaznaczoneJednostki, r => Assert.True(r.transform.position.x > 2, r.transform.position.ToString()));
		int drewno = int.Parse(Tekst("Drewno"));
		// Lumber starts at 150 and each load brings 50, so 350 or more means at least four loads,
		// and any total is 150 plus whole loads.
		Assert.True(drewno >= 350 && (drewno - 150) % 50 == 0, drewno.ToString());
		Transform pien = GameObject.Find("Pien(Clone)").transform;
		Assert.False(Siatka.KonkretnaPozycja(pien.position));
		Assert.True(Siatka.KonkretnaPozycja(new Vector3(4, 15, 0)));
		BezBledow();
	}

	[Fact]
	public void TartakBlizejNizRatuszPrzyjmujeDrewno()
	{
		Graj("wait 1");
		GameObject tartak = Postaw("1B2N5Tartak", new Vector3(2.5f, 13.5f, 0));
		Zaznacz(robotnicyOd, robotnicyDo);
		Wyslij(new Vector3(5, 13, 0));
		bool doTartaku = false;
		for (int i = 0; i < 20 * 60 && !doTartaku; i++)
		{
			Graj("frames 1");
			doTartaku = Panel.zaznaczoneJednostki.Any(r => r.transform.Find("Surowce").GetComponent<Drwal>().cel.position == tartak.transform.position);
		}
		Assert.True(doTartaku);
		Graj("wait 3");
		Assert.NotEqual("150", Tekst("Drewno"));
	}

	[Fact]
	public void RobotnicyWydobywajaZlotoAzKopalniaZniknie()
	{
		Graj("wait 1");
		Kopalnia kopalnia = GameObject.FindGameObjectsWithTag("Kopalnia").Select(k => k.GetComponent<Kopalnia>()).Single(k => k.zloto == 200);
		Vector3 miejsce = kopalnia.transform.position;
		Assert.True(Siatka.KonkretnaPozycja(miejsce));
		Zaznacz(robotnicyOd, robotnicyDo);
		Wyslij(miejsce);
		Graj("wait 1.5");
		// Miners inside the mine are inactive.
		Assert.Contains(Panel.zaznaczoneJednostki, r => !r.activeSelf);
		Graj("wait 30");
		// Gold starts at 500, and emptying the 200 of this mine makes 700.
		Assert.Equal("700", Tekst("Zloto"));
		// A destroyed component compares as false, so this checks the mine was removed.
		Assert.False(kopalnia);
		Assert.False(Siatka.KonkretnaPozycja(miejsce));
		// Back out of the mine, each miner's marker follows it again.
		MiniMapa mapa = Komponent<MiniMapa>("Main Camera");
		Assert.All(Panel.zaznaczoneJednostki, r => Assert.True(r.activeSelf && Vector2.Distance(mapa.Odswiez(r.transform.position), r.GetComponent<AI>().znacznik.localPosition) < 3));
		BezBledow();
	}

	[Fact]
	public void RobotnikStawiaFarmeZaOplata()
	{
		Graj("wait 1");
		Zaznacz(new Vector3(10.8f, 7.8f, 0), new Vector3(11.2f, 8.2f, 0));
		GameObject robotnik = Assert.Single(Panel.zaznaczoneJednostki);
		Przycisk(1);
		Graj("wait 0.2");
		// Eight tiles away: Siatka takes eight frames to lay the path.
		Wyslij(new Vector3(9, 16, 0));
		Graj("wait 5");
		// By now the fee is paid and the worker has gone into the building site.
		Assert.Equal("420", Tekst("Zloto"));
		Assert.Equal("120", Tekst("Drewno"));
		Assert.False(robotnik.activeSelf);
		Assert.NotNull(GameObject.Find("11B0N5Budowa(Clone)"));
		Graj("wait 20");
		GameObject farma = GameObject.Find("11B0N4Farma(Clone)");
		Assert.True(new Vector3(8.5f, 15.5f, 0) == farma.transform.position);
		Assert.Contains(farma, Komponent<Surowce>("Surowce/1").posiadaneBudynki);
		Assert.NotNull(farma.GetComponent<Budynek>().znacznik);
		// Food starts at 5/10, and the finished farm raises the cap by 8.
		Assert.Equal("5/18", Tekst("Zywnosc"));
		Assert.True(robotnik.activeSelf);
		Assert.False(Siatka.Spr(new Vector3(9, 16, 0), 2));
		Assert.False(Siatka.Spr(new Vector3(0.3f, 16, 0), 2));
		BezBledow();
	}

	[Fact]
	public void BrakSurowcowIZajeteMiejsceDajaKomunikat()
	{
		Graj("wait 1");
		Zaznacz(new Vector3(10.8f, 7.8f, 0), new Vector3(11.2f, 8.2f, 0));
		Przycisk(0);
		Assert.Equal("Not enough lumber!(50)", Tekst("Komunikat"));
		// Gold drops to 10 so the farm button fails on gold, not lumber.
		Komponent<Surowce>("Surowce/1").surowiec[0] = 10;
		// Waits out the 2 s of the previous message before the next one.
		Graj("wait 2.1");
		Przycisk(1);
		Assert.Equal("Not enough gold!(70G)", Tekst("Komunikat"));
		Komponent<Surowce>("Surowce/1").surowiec[0] = 500;
		Graj("wait 2.1");
		Przycisk(1);
		Graj("wait 0.2");
		// (8, 9) is on the town hall, so the site is refused.
		Wyslij(new Vector3(8, 9, 0));
		Assert.Equal("Unavailable to build there!", Tekst("Komunikat"));
		// A message shows for 2 s.
		Graj("wait 1.9");
		Assert.Equal("Unavailable to build there!", Tekst("Komunikat"));
		Graj("wait 0.2");
		Assert.Null(Tekst("Komunikat"));
	}
}
