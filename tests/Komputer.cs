using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The computer opponent.</summary>
public class Komputer : Rozgrywka
{
	static SI SI => Komponent<SI>("Surowce/2");
	static Surowce Zasoby => Komponent<Surowce>("Surowce/2");

	static int Zbiera(GameObject robotnik) => robotnik.transform.Find("Surowce").GetComponent<Drwal>().surowiec;

	static int Zbierajacy(int surowiec) => SI.listaRobotnikow.Count(r => Zbiera(r) == surowiec);

	[Fact]
	public void KomputerZbieraBudujeSzkoliUstawiaUlepszaIAtakuje()
	{
		// The player's town hall stands through the test, so the game does not end.
		Dane ratuszGracza = Komponent<Dane>("11B3P9Ratusz");
		ratuszGracza.zdrowie = 1e6f;
		Graj("wait 60");
		Assert.True(Zbierajacy(1) > 0 && Zbierajacy(2) > 0, Zbierajacy(1) + " " + Zbierajacy(2) + " " + SI.listaRobotnikow.Count);
		Assert.Equal(new[] { -1, -1, -1, -1 }, SI.kolejkaBudynki.Take(4));
		Assert.Contains(Zasoby.posiadaneBudynki, b => b.name == "21B0N4Farma(Clone)");
		Assert.All(Zasoby.posiadaneBudynki, b => Assert.True(Vector2.Distance(b.transform.position, Sceny.ratuszKomputera) < 8));
		Graj("wait 30");
		Assert.True(SI.armia.Count >= 3 && SI.armia.Count < 7, SI.armia.Count.ToString());
		Assert.All(SI.armia, s => Assert.True(Vector2.Distance(s.transform.position, new Vector2(28, 16.5f)) < 3, s.transform.position.ToString()));
		Graj("wait 160");
		Assert.True(ratuszGracza.zdrowie < 1e6f);
		Assert.True(SI.armia.Count(s => Vector2.Distance(s.transform.position, Sceny.ratuszGracza) < 8) >= 7);
		Graj("wait 190");
		Assert.Equal(1, Zasoby.stanRozbudowy[4]);
		Graj("wait 200");
		Assert.NotNull(GameObject.Find("21B3P9Twierdza(Clone)"));
		Assert.Equal(1, Zasoby.stanRozbudowy[0]);
		// The Twierdza trains workers as the town hall did.
		Zasoby.surowiec[0] += 50;
		Zasoby.zywnoscMaksymalna = Zasoby.zywnosc + 1;
		SI.kolejkaJednostki = new[] { 0 };
		Graj("wait 1.1");
		Assert.Equal(new[] { -1 }, SI.kolejkaJednostki);
	}

	[Fact]
	public void RobotnicyKomputeraZostajaWolniDoPracy()
	{
		// Three workers, one more than the start gives; nothing to build yet; a mine too poor for a load.
		foreach (int i in Enumerable.Range(0, SI.kolejkaBudynki.Length)) SI.kolejkaBudynki[i] = -1;
		GameObject.FindGameObjectsWithTag("Kopalnia").Single(k => k.transform.position.x == 25).GetComponent<Kopalnia>().zloto = 5;
		Graj("frames 1");
		Jednostka("1R3P3Robotnik", new Vector3(29, 23, 0), "2", 0);
		Graj("wait 1");
		// A worker dies while OrganizujPrace waits: the others, and the one trained in its place,
		// are still given work.
		SI.listaRobotnikow[0].GetComponent<Dane>().Zaatakowano(1000);
		Graj("wait 15");
		Assert.Equal(SI.listaRobotnikow.Count, Zbierajacy(1) + Zbierajacy(2));
		// Miners at a mine too poor for them are not kept busy.
		Assert.DoesNotContain(SI.listaRobotnikow, r => Zbiera(r) == 1 && r.GetComponent<AI>().nastepnyAtak);
		// The woodcutter taken off to build comes back free and is given work.
		GameObject[] robotnicy = SI.listaRobotnikow.ToArray();
		SI.kolejkaBudynki[0] = 1;
		Graj("wait 10");
		GameObject budowniczy = Assert.Single(robotnicy, r => !SI.listaRobotnikow.Contains(r));
		for (int i = 0; i < 30 * 60 && !budowniczy.activeSelf; i++) Graj("frames 1");
		Assert.Equal(0, budowniczy.transform.Find("Surowce").GetComponent<Drwal>().zebrane);
		Assert.False(budowniczy.GetComponent<AI>().nastepnyAtak);
		Graj("wait 5");
		Assert.Contains(Zasoby.posiadaneBudynki, b => b.name == "21B0N4Farma(Clone)");
		Assert.Contains(budowniczy, SI.listaRobotnikow);
		Assert.All(SI.listaRobotnikow, r => Assert.NotEqual(0, Zbiera(r)));
		BezBledow();
	}

	[Fact]
	public void GryfKomputeraLeciNaPunktZborny()
	{
		Graj("wait 1");
		GameObject gryf = Jednostka("1J0N61Gryf", new Vector3(30, 22, 0), "2");
		Graj("wait 4");
		Assert.True(Vector2.Distance(gryf.transform.position, new Vector2(28, 17)) < 0.5f, gryf.transform.position.ToString());
	}

	[Fact]
	public void KomputerSzkoliWBudynkuZNajkrotszaKolejka()
	{
		Graj("wait 1");
		Budynek pelne = Postaw("1B0P5Koszary", new Vector3(28, 26, 0), "2").GetComponent<Budynek>(), wolne = Postaw("1B0P5Koszary", new Vector3(24, 26, 0), "2").GetComponent<Budynek>();
		Graj("wait 2");
		for (int i = 0; i < 3; i++) pelne.kolejka.Add(new Vector3(0, 0, 1));
		SI.kolejkaJednostki = new[] { 1 };
		Graj("wait 1.1");
		Assert.Single(wolne.kolejka);
		Assert.Equal(3, pelne.kolejka.Count);
		Assert.Equal(new[] { -1 }, SI.kolejkaJednostki);
		// After the Twierdza an order for unit 1 trains unit 4 and pays for it.
		foreach (int i in Enumerable.Range(0, SI.kolejkaBudynki.Length)) SI.kolejkaBudynki[i] = -1;
		Zasoby.stanRozbudowy[0] = 1;
		Zasoby.zywnoscMaksymalna = 100;
		Zasoby.surowiec[0] = Zasoby.surowiec[1] = 1000;
		int zywnosc = Zasoby.zywnosc;
		SI.kolejkaJednostki = new[] { 1 };
		Graj("wait 1.1");
		Assert.Equal(3, wolne.kolejka[1].x);
		Assert.Equal(zywnosc + 3, Zasoby.zywnosc);
		Assert.Equal(950, Zasoby.surowiec[1]);
	}

	[Fact]
	public void KomputerWysylaDoKopalniNajwyzejDwaRazyTyluCoDoDrewna()
	{
		Graj("wait 1");
		// x[2] stands beside the nearest tree, already touching it.
		GameObject[] r = SI.listaRobotnikow.ToArray(), x = Enumerable.Range(0, 4).Select(i => Jednostka("1R3P3Robotnik", i == 2 ? new Vector3(33, 17, 0) : new Vector3(29 + i, 23, 0), "2", 0)).ToArray();
		Graj("wait 0.1");
		// The woodcutter r[2] is sent again twice: it stays at the wood, then goes to the mine.
		foreach (GameObject robotnik in new[] { r[0], r[1], r[2], x[0], x[1], r[2], x[2], r[2], x[3] }) SI.WydobywajSurowiec(robotnik);
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 2, 2 }, r.Concat(x).Select(Zbiera));
		// Sent to the tree that it touches, x[2] chops it.
		Graj("wait 1");
		Assert.Equal(10, x[2].transform.Find("Surowce").GetComponent<Drwal>().zebrane);
	}
}
