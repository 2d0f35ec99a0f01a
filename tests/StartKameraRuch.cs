/*
 * Checks the opening state of scene Gra and the player's control of the camera, selection and
 * movement, by driving axis, mouse and touch input through Graj and the Zaznacz and Wyslij
 * helpers. Selection is read back from Panel.zaznaczoneJednostki, which the later move orders act
 * on, and unit positions after waits show how those orders were carried out. Units added with
 * Jednostka get the owner's tag and a name beginning with it, so a box selection picks them up
 * like the starting workers.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, camera, selection, move orders.</summary>
public class StartKameraRuch : Rozgrywka
{
	/// <summary>
	/// Opposite world corners of a box around the player's three starting workers; Zaznacz turns
	/// them into screen points.
	/// </summary>
	static readonly Vector3 robotnicyOd = new Vector3(10.5f, 7.5f, 0), robotnicyDo = new Vector3(11.5f, 10.5f, 0);

	[Fact]
	public void StartPokazujeSurowceZnacznikiIUruchamiaSI()
	{
		// The screen command dumps the objects on screen, and the test looks for the gold and food
		// labels in that text.
		string ekran = Graj("wait 2\nscreen");
		Assert.Equal(new[] { 500, 150 }, Gracz.surowiec);
		Assert.Contains("CanvasSkalowanieStatic/Zloto tag=Untagged layer=0 pos=(0.00, 0.00, 0.00) text=\"500\"", ekran);
		Assert.Contains("CanvasSkalowanieStatic/Zywnosc tag=Untagged layer=0 pos=(0.00, 0.00, 0.00) text=\"5/10\"", ekran);
		// One child of Mapka is left out of the count, which leaves four markers.
		Assert.Equal(4, GameObject.Find("CanvasSkalowanieStatic/Mapka").transform.childCount - 1);
		Assert.Equal(3, Komponent<SI>("Surowce/2").listaRobotnikow.Count);
		Assert.Contains(Komponent<SI>("Surowce/2").listaRobotnikow, r => r.GetComponent<AI>().ruch);
		BezBledow();
	}

	[Fact]
	public void OsieIPrzeciaganieJednymPalcemPrzesuwajaKamereWGranicach()
	{
		Transform kamera = Camera.main.transform;
		Graj("wait 1\naxis Horizontal 1\nwait 1");
		// One second of full Horizontal input moves the camera 60 / 8 = 7.5 from x = 10, so it
		// ends at 17.5, checked to two decimals.
		Assert.Equal(10 + 60 / 8f, kamera.position.x, 2);
		Graj("wait 10\naxis Horizontal 0\naxis Vertical -1\nwait 10\naxis Vertical 0");
		// After ten more seconds on each axis, the camera rests at x 35 and y -3.45, so its
		// movement is held within limits.
		Assert.Equal(new Vector3(35, -3.45f, -8), kamera.position);
		// A drag of 100 px right and then 100 px up shifts the camera from x 35 to 32.5 and from y
		// -3.45 to -3.5.
		Graj("touch 600 400 Began\nframes 1\ntouch 700 400 Moved\nframes 1\ntouch 700 500 Moved\nframes 1");
		Assert.Equal(new Vector3(32.5f, -3.5f, -8), kamera.position);
		// Lifting the finger does not move the camera any further.
		Graj("touch 700 500 Ended\nframes 1");
		Assert.Equal(new Vector3(32.5f, -3.5f, -8), kamera.position);
	}

	[Fact]
	public void RamkaZaznaczaRobotnikowIOtwieraOknoBudowy()
	{
		// The camera looks away and back: each worker is in its list once.
		Graj("wait 1\naxis Horizontal 1\nwait 2\naxis Horizontal -1\nwait 2\naxis Horizontal 0");
		Zaznacz(robotnicyOd, robotnicyDo);
		Assert.Equal(3, Panel.zaznaczoneJednostki.Count);
		// Selecting workers opens the building window.
		Assert.NotNull(GameObject.Find("CanvasSkalowanieStatic/BudowaBudynkow(Clone)"));
		// A box over empty ground keeps the previous selection of three.
		Zaznacz(new Vector3(14, 14, 0), new Vector3(15, 15, 0));
		Assert.Equal(3, Panel.zaznaczoneJednostki.Count);
		// A box over the town hall replaces the workers with the town hall alone.
		Zaznacz(new Vector3(6.5f, 8, 0), new Vector3(9.5f, 10, 0));
		Assert.Equal("11B3P9Ratusz", Assert.Single(Panel.zaznaczoneJednostki).name);
		// One frame passes before the building window gives way to the town hall's training
		// window.
		Graj("frames 1");
		Assert.Null(GameObject.Find("CanvasSkalowanieStatic/BudowaBudynkow(Clone)"));
		Assert.NotNull(GameObject.Find("CanvasSkalowanieStatic/SzkolenieRatusz(Clone)"));
	}

	[Fact]
	public void DwaPalceRysujaRamke()
	{
		Graj("wait 1");
		string a = Na(robotnicyOd), b = Na(robotnicyDo);
		// Two touches that begin at one corner and move to opposite corners draw the selection
		// box, as a mouse drag does.
		Graj($"touch {a} Began {a} Began\nframes 1\ntouch {a} Moved {b} Moved\nframes 1");
		Assert.NotEqual(Vector2.zero, Panel.poleZaznaczenia.rectTransform.sizeDelta);
		Graj($"touch {a} Ended {b} Ended\nframes 1");
		Assert.Equal(3, Panel.zaznaczoneJednostki.Count);
		// Once both touches end, the box shrinks back to zero size.
		Assert.Equal(Vector2.zero, Panel.poleZaznaczenia.rectTransform.sizeDelta);
	}

	[Fact]
	public void PrawyKlikProwadziWokolRatuszaIZatrzymujeUCelu()
	{
		Graj("wait 1");
		Zaznacz(robotnicyOd, robotnicyDo);
		// The target lies to the left of the town hall, and eight seconds let the workers go round
		// it and stop.
		Wyslij(new Vector3(5, 8.5f, 0));
		Graj("wait 8");
		foreach (GameObject r in Panel.zaznaczoneJednostki)
		{
			Assert.False(r.GetComponent<AI>().ruch);
			Assert.InRange(r.transform.position.x, 4.5f, 6);
		}
		// In a line across the way, 1.1 apart: offsets 1.65, 0.55 and -0.55 from the click.
		Assert.Equal(new[] { 6.9f, 8, 9 }, Panel.zaznaczoneJednostki.Select(r => Mathf.Round(r.transform.position.y * 10) / 10).OrderBy(y => y), new Blisko(0.3f));
		BezBledow();
	}

	[Fact]
	public void JednostkaNaKrawedziMapyRusza()
	{
		Graj("axis Horizontal -1\nwait 1\naxis Horizontal 0");
		// The swordsman is placed at x = 0 after the camera has scrolled left.
		GameObject miecznik = Jednostka("1J0N30Miecznik", new Vector3(0, 12, 0), "1");
		Zaznacz(new Vector3(-0.5f, 11.5f, 0), new Vector3(0.5f, 12.5f, 0));
		Wyslij(new Vector3(3, 12, 0));
		Graj("wait 3");
		// The message shows the position the unit had reached if the check fails.
		Assert.True(miecznik.transform.position.x > 2, miecznik.transform.position.ToString());
	}

	[Fact]
	public void PoleglyPierwszyZaznaczonyNieWstrzymujeRozkazow()
	{
		Graj("wait 1");
		Zaznacz(robotnicyOd, robotnicyDo);
		GameObject[] robotnicy = Panel.zaznaczoneJednostki.ToArray();
		// By the second after this hit, the first selected worker is destroyed but is still in the
		// list, and Unity's bool check on it gives false.
		robotnicy[0].GetComponent<Dane>().Zaatakowano(1000);
		Graj("wait 1");
		Assert.False(robotnicy[0]);
		Wyslij(new Vector3(14, 12, 0));
		Graj("wait 1");
		Assert.True(robotnicy[1].GetComponent<AI>().ruch);
		// A tap on open ground sends the remaining workers there, and one of them ends within two
		// units of the spot.
		Graj($"touch {Na(new Vector3(6, 12, 0))} Began\nframes 1\ntouch {Na(new Vector3(6, 12, 0))} Ended\nframes 1\nwait 8");
		Assert.True(Vector2.Distance(robotnicy[2].transform.position, new Vector2(6, 12)) < 2, robotnicy[2].transform.position.ToString());
		BezBledow();
	}

	[Fact]
	public void CelNaBudynkuZatrzymujeNaJegoKrawedzi()
	{
		Graj("wait 1");
		Zaznacz(robotnicyOd, robotnicyDo);
		// A tap on the town hall at (8, 9) stops each worker at least 1.45 from the centre on x or
		// y, at the building's edge.
		Graj($"touch {Na(new Vector3(8, 9, 0))} Began\nframes 1\ntouch {Na(new Vector3(8, 9, 0))} Ended\nframes 1\nwait 6");
		foreach (GameObject r in Panel.zaznaczoneJednostki)
		{
			Assert.False(r.GetComponent<AI>().ruch);
			Vector3 d = r.transform.position - new Vector3(8, 9, 0);
			Assert.True(Mathf.Abs(d.x) >= 1.45f || Mathf.Abs(d.y) >= 1.45f, r.transform.position.ToString());
		}
		// At least one worker ends on the right edge, with x between 9.45 and 10.
		Assert.Contains(Panel.zaznaczoneJednostki, r => r.transform.position.x >= 9.45f && r.transform.position.x < 10);
	}

	[Fact]
	public void GrupyRuszajaPozniejGdyPierwszaJestDalej()
	{
		Graj("wait 1");
		GameObject miecznik = Jednostka("1J0N30Miecznik", new Vector3(12, 12, 0), "1"), lucznik = Jednostka("1J0N41Lucznik", new Vector3(12, 6, 0), "1");
		Graj("wait 1");
		Zaznacz(new Vector3(11.5f, 5.5f, 0), new Vector3(12.5f, 12.5f, 0));
		// The list order is asserted here: the swordsman comes first, then the archer.
		Assert.Equal(new[] { miecznik, lucznik }, Panel.zaznaczoneJednostki);
		Wyslij(new Vector3(14, 4, 0));
		Graj("wait 1");
		Assert.True(miecznik.GetComponent<AI>().ruch);
		// One second after the order, the swordsman is walking while the archer still stands at
		// its place. It starts within the next 1.5 s.
		Assert.Equal(new Vector3(12, 6, 0), lucznik.transform.position);
		Graj("wait 1.5");
		Assert.NotEqual(new Vector3(12, 6, 0), lucznik.transform.position);
	}
}
