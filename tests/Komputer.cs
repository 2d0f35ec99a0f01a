using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>G22: the computer opponent.</summary>
public class Komputer : Rozgrywka
{
	static SI SI => Komponent<SI>("Surowce/2");
	static Surowce Zasoby => Komponent<Surowce>("Surowce/2");

	static int Zbierajacy(int surowiec) =>
		SI.listaRobotnikow.Count(r => r.transform.Find("Surowce").GetComponent<Drwal>().surowiec == surowiec);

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
	}

	[Fact]
	public void UtrataBudynkuZawracaArmieDoObrony()
	{
		Graj("wait 1");
		GameObject farma = Postaw("1B0N4Farma", new Vector3(35.5f, 24.5f, 0), "2");
		GameObject[] armia = { Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2"), Jednostka("1J0N41Lucznik", new Vector3(28, 17, 0), "2") };
		Graj("wait 4");
		float[] odleglosci = armia.Select(s => Vector2.Distance(s.transform.position, farma.transform.position)).ToArray();
		farma.GetComponent<Dane>().Zaatakowano(1e6f);
		Graj("wait 6");
		for (int i = 0; i < armia.Length; i++)
			Assert.True(Vector2.Distance(armia[i].transform.position, farma.transform.position) < odleglosci[i] - 3);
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
	}
}
