using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The map editor.</summary>
public class Edytor : Rozgrywka
{
	public Edytor() : base("Edytor") { }

	static EdytorMap Mapa => Komponent<EdytorMap>("Main Camera");
	static Transform Pola => GameObject.Find("Mapa/Pola").transform;
	static Transform Obiekty => GameObject.Find("Mapa/Obiekty").transform;

	/// <summary>
	/// Destroyed children compare as false and are left out.
	/// </summary>
	static Transform[] Dzieci(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(d => d).ToArray();

	static Transform Pole(int x, int y) => Dzieci(Pola).Single(d => d.position.x == x && d.position.y == y);

	/// <summary>
	/// Each event gets its own frame, as the input feed is read by the next frame.
	/// </summary>
	static void Klik(int x, int y, int przycisk) =>
		Graj($"mouse {Na(new Vector3(x, y, 0))}\nframes 1\npress {przycisk}\nframes 1\nrelease {przycisk}\nframes 1");

	[Fact]
	public void SiatkaPolUkryteKanwyIPedzelPodMysza()
	{
		Graj("frames 2");
		// The map is 20 by 12 tiles.
		Assert.Equal(20 * 12, Pola.childCount);
		Assert.True(Pole(19, 11));
		foreach (string kanwa in new[] { "Canvas", "CanvasSwiat", "CanvasSkalowanie", "CanvasSkalowanieStatic" })
			Assert.Null(GameObject.Find(kanwa));
		Graj($"mouse {Na(new Vector3(3, 2, 0))}\nframes 1");
		Assert.True(new Vector3(3, 2, 0) == GameObject.Find("Rodzic").transform.position);
	}

	[Fact]
	public void LewyPrzyciskKladziePolaZLustrzanymiKopiami()
	{
		Graj("frames 2");
		// A tile at (3, 2) is copied across both axes of the 20 by 12 map, x going to 19 - x and y
		// to 11 - y, which gives (16, 2) and (3, 9).
		Klik(3, 2, 0);
		Assert.Equal("Pole", Pole(3, 2).name);
		Assert.Equal("Pole(Clone)", Pole(16, 2).name);
		Assert.Equal("PoleBudowy(Clone)", Pole(3, 9).name);
		// With lustro 2, a tile at (5, 3) also lands on (14, 3), (5, 8) and (14, 8).
		Mapa.lustro = 2;
		Klik(5, 3, 0);
		Assert.All(new[] { Pole(14, 3), Pole(5, 8), Pole(14, 8) }, p => Assert.Equal("Pole(Clone)", p.name));
		// With lustro -1 the copy goes through the centre: (7, 4) goes to (12, 7), turned 180
		// degrees.
		Mapa.lustro = -1;
		Graj("key Alpha1\nframes 1");
		Klik(7, 4, 0);
		Assert.Equal("Pole(Clone)", Pole(12, 7).name);
		Assert.Equal("PoleBudowy(Clone)", Pole(12, 4).name);
		Assert.Equal(180, Pole(12, 7).eulerAngles.z, 1);
		Mapa.lustro = 1;
		// Two presses take the brush from size 1 to 3, so the click at (4, 6) covers x 3 to 5 and
		// y 5 to 7, copied to 19 - x.
		Graj("key KeypadPlus\nframes 1\nkey KeypadPlus\nframes 1");
		Klik(4, 6, 0);
		for (int x = 3; x <= 5; x++)
			for (int y = 5; y <= 7; y++)
			{
				Assert.Equal("Pole", Pole(x, y).name);
				Assert.Equal("Pole(Clone)", Pole(19 - x, y).name);
			}
		Mapa.gwiazda = true;
		// With gwiazda set, the size-3 brush keeps 5 of its 9 cells.
		Graj("key KeypadMinus\nframes 1\nkey KeypadPlus\nframes 2");
		Assert.Equal(5, GameObject.Find("Rodzic").transform.childCount);
		// Laying a tile replaces the old one, so the count stays 240.
		Assert.Equal(20 * 12, Dzieci(Pola).Length);
	}

	[Fact]
	public void ObiektyStajaNaWolnymMiejscuZLustremIPrzyrostkiem()
	{
		Graj("frames 2\nkey Alpha2\nframes 1");
		Klik(6, 2, 0);
		Transform[] drzewa = Dzieci(Obiekty);
		Assert.Equal(2, drzewa.Length);
		Assert.StartsWith("0Drzewo(Clone)", drzewa[0].name);
		// The name carries a suffix after 0Drzewo(Clone).
		Assert.NotEqual("0Drzewo(Clone)", drzewa[0].name);
		// The copy of x 6 is at 19 - 6 = 13.
		Assert.Equal(new Vector2(13, 2), (Vector2)drzewa[1].position);
		// A second click on an occupied cell adds nothing.
		Klik(6, 2, 0);
		Assert.Equal(2, Dzieci(Obiekty).Length);
		Graj("key Alpha4\nkey Keypad5\nframes 1");
		Klik(8, 8, 0);
		Transform skala = Dzieci(Obiekty).Single(o => o.name == "Skala(Clone)");
		Assert.Equal(90, skala.eulerAngles.z, 1);
	}

	[Fact]
	public void PrawyPrzyciskUsuwaObiektyIIchLustroAPolaZostaja()
	{
		Graj("frames 2\nkey Alpha3\nframes 1");
		Klik(6, 2, 0);
		Assert.Equal(2, Dzieci(Obiekty).Length);
		// Mirrored four ways now: two of the mirror cells are empty.
		Mapa.lustro = 2;
		Klik(6, 2, 1);
		Assert.Empty(Dzieci(Obiekty));
		Assert.Equal(20 * 12, Dzieci(Pola).Length);
		BezBledow();
	}

	[Fact]
	public void KlawiszeWybierajaObiektRozmiarIObrot()
	{
		Graj("frames 2");
		Transform rodzic() => GameObject.Find("Rodzic").transform;
		Graj("key Alpha4\nframes 2");
		Assert.Equal("Skala(Clone)", rodzic().GetChild(0).name);
		Graj("key Keypad1\nframes 1\nkey Keypad1\nframes 1\nkey Keypad1\nframes 1\nkey Keypad1\nframes 1");
		// Keypad1 goes no lower than object 0.
		Assert.Equal(0, Mapa.wybranyObiekt);
		Graj("key Keypad2\nframes 1\nkey Keypad2\nframes 2");
		Assert.Equal("0Drzewo(Clone)", rodzic().GetChild(0).name);
		Graj("key KeypadPlus\nframes 2");
		// At size 2 the brush holds 2 by 2 copies.
		Assert.Equal(4, rodzic().childCount);
		Graj("key KeypadMinus\nframes 1\nkey Alpha4\nframes 2\nkey Keypad8\nframes 1");
		Assert.Equal(45, rodzic().GetChild(0).eulerAngles.z, 1);
		Graj("key Keypad7\nkey Keypad4\nframes 1");
		Assert.Equal(270, rodzic().GetChild(0).eulerAngles.z, 1);
		Assert.Contains("rot=(0.00, 0.00, 270.00)", Ekran("Rodzic/Skala"));
		Graj("key Alpha9\nframes 2");
		Assert.Equal("Pomnik(Clone)", rodzic().GetChild(0).name);
		// Size 0 leaves no brush; size 1 brings it back.
		Graj("key KeypadMinus\nframes 2\nkey KeypadPlus\nframes 2");
		Assert.Equal(1, rodzic().childCount);
		// A key past the last object keeps the one chosen.
		Mapa.obiekty = Mapa.obiekty.Take(9).ToArray();
		Graj("key Alpha4\nframes 2\nkey Alpha9\nframes 2");
		Assert.Equal("Skala(Clone)", rodzic().GetChild(0).name);
		BezBledow();
	}

	[Fact]
	public void KolkoPrzyblizaAOsiePrzesuwajaSzybciejZDaleka()
	{
		Camera kamera = Camera.main;
		Graj("frames 2\nscroll 2\nframes 1");
		Assert.Equal(6, kamera.orthographicSize);
		for (int i = 0; i < 8; i++) Graj("scroll 4\nframes 1");
		Assert.True(kamera.orthographicSize <= 1 && kamera.orthographicSize > -1);
		// Zooming in stops at a size of at most 1, and further scrolling leaves it there.
		float najmniejszy = kamera.orthographicSize;
		Graj("scroll 4\nframes 1");
		Assert.Equal(najmniejszy, kamera.orthographicSize);
		Graj("scroll -20\nframes 1");
		float x = kamera.transform.position.x;
		Graj("axis Horizontal 1\nframes 10\naxis Horizontal 0");
		// Each frame pans by orthographicSize / 40, so ten frames pan 10 * size / 40.
		Assert.Equal(x + 10 * kamera.orthographicSize / 40, kamera.transform.position.x, 3);
	}

	[Fact]
	public void KlawiszSWywolujeZapisz()
	{
		Profiler.maxNumberOfSamplesPerFrame = 0;
		Graj("frames 2\nkey S\nframes 1");
		// Starting from 0, a value of -1 after S shows the save ran.
		Assert.Equal(-1, Profiler.maxNumberOfSamplesPerFrame);
	}
}
