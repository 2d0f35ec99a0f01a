using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Sight, minimap, fog of war, health bars.</summary>
public class WidokMapaMgla : Rozgrywka
{
	static Transform Mapka => GameObject.Find("CanvasSkalowanieStatic/Mapka").transform;

	[Fact]
	public void WrogJestUkrytyAzGoKtosZobaczyPotemMigaNaMapce()
	{
		Graj("wait 1");
		GameObject wrog = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2");
		wrog.GetComponent<AI>().staty[2] = 0;
		Graj("wait 1.5");
		GameObject cube = wrog.transform.Find("Model/Cube").gameObject;
		Assert.Equal(14, cube.layer);
		Assert.Null(wrog.GetComponent<AI>().znacznik);
		GameObject zwiadowca = Jednostka("1J0N41Lucznik", new Vector3(31, 18, 0), "1");
		zwiadowca.GetComponent<AI>().staty[2] = 0;
		Graj("wait 0.1");
		Assert.Equal(0, cube.layer);
		Transform znacznik = wrog.GetComponent<AI>().znacznik;
		Assert.Equal(Color.red, znacznik.GetComponent<Image>().color);
		Assert.True(znacznik.localScale.x > 2 * Mapka.GetChild(0).localScale.x);
		Graj("wait 2");
		Assert.Equal(Mapka.GetChild(0).localScale.x, znacznik.localScale.x, 2);
		zwiadowca.transform.position = new Vector3(20, 12, 0);
		Graj("frames 3");
		Assert.Equal(14, cube.layer);
		Assert.False(znacznik);
		// An observer that dies while it sees the enemy gives its sighting back.
		zwiadowca.transform.position = new Vector3(31, 18, 0);
		Graj("frames 3");
		Assert.Equal(0, cube.layer);
		zwiadowca.GetComponent<Dane>().Zaatakowano(1000);
		Graj("frames 3");
		Assert.Equal(14, cube.layer);
		Assert.False(wrog.GetComponent<AI>().znacznik);
	}

	[Fact]
	public void WlasneZnacznikiIdaZaJednostkami()
	{
		Graj("wait 1");
		GameObject robotnik = GameObject.Find("11R3P3Robotnik");
		Transform znacznik = robotnik.GetComponent<AI>().znacznik;
		Assert.Equal(new Color(0, 0, 1, 1), znacznik.GetComponent<Image>().color);
		Vector3 przed = znacznik.localPosition;
		Zaznacz(new Vector3(10.8f, 7.8f, 0), new Vector3(11.2f, 8.2f, 0));
		Wyslij(new Vector3(13, 16, 0));
		Graj("wait 2");
		MiniMapa mapa = Komponent<MiniMapa>("Main Camera");
		Assert.NotEqual(przed, znacznik.localPosition);
		// Refreshed every 0.2 s while walking: at most 0.5 world units behind, 5.8 map units each.
		Assert.True(Vector2.Distance(mapa.Odswiez(robotnik.transform.position), znacznik.localPosition) < 3);
	}

	[Fact]
	public void MglaJestPrzejrzystaWokolWlasnychJednostekIIdzieZaNimi()
	{
		Graj("wait 1");
		Texture2D tekstura = (Texture2D)Komponent<Renderer>("Main Camera/Mgla").material.mainTexture;
		Assert.Equal(75 * 42, tekstura.GetPixels32().Length);
		bool[] przed = tekstura.GetPixels32().Select(p => p.a == 0).ToArray();
		Assert.Contains(true, przed);
		Assert.All(tekstura.GetPixels32().Where(p => p.a != 0), p => Assert.Equal(204, p.a));
		Zaznacz(new Vector3(10.5f, 7.5f, 0), new Vector3(11.5f, 10.5f, 0));
		Wyslij(new Vector3(13, 16, 0));
		Graj("wait 4");
		Assert.NotEqual(przed, tekstura.GetPixels32().Select(p => p.a == 0).ToArray());
	}

	[Fact]
	public void PrzyciskPaskowPokazujeIChowaPaskiKtoreKurczaSieICzerwienieja()
	{
		// Pressed before the first frame, the handler throws: it is logged and the game goes on.
		Graj("button Paski");
		Assert.StartsWith("StanPaska.Stan: ", Assert.Single(PlayerLoop.Errors));
		PlayerLoop.Errors.Clear();
		Graj("wait 1");
		// A shell has no Dane nor Dostrzezony: the button passes over it.
		var kamien = (GameObject)Object.Instantiate(Sceny.prefabrykaty["Kamien"], new Vector3(28, 16, 0), Quaternion.identity);
		kamien.tag = "2";
		Graj("button Paski\nframes 1");
		Assert.True(StanPaska.spr);
		Transform swiat = GameObject.Find("CanvasSwiat").transform;
		Assert.Equal(4, swiat.childCount - 1);
		// A computer's unit that nobody sees gets no bar.
		GameObject wrog = Jednostka("1J0N30Miecznik", new Vector3(28, 16, 0), "2");
		Graj("frames 2");
		Assert.Null(wrog.GetComponent<Dane>().pasekZdrowia);
		Dane robotnik = Komponent<Dane>("11R3P3Robotnik");
		robotnik.Zaatakowano(45);
		Graj("frames 1");
		Assert.Equal(0.25f, robotnik.pasekZdrowia.rectTransform.localScale.x, 3);
		Assert.Equal(new Color(0.75f, 0.25f, 0, 1), robotnik.pasekZdrowia.color);
		Assert.True(Vector2.Distance(robotnik.transform.position, robotnik.pasekZdrowia.transform.position) < 0.01f);
		Graj("button Paski\nframes 1");
		Assert.Equal(0, swiat.childCount - 1);
		Assert.False(StanPaska.spr);
		BezBledow();
	}

	[Fact]
	public void PaskiStojaTylkoNadWlasnymiIWidzianymi()
	{
		Graj("wait 1\nbutton Paski");
		// A player's worker watches the computer's miners; another dies inside the small mine.
		Jednostka("1R3P3Robotnik", new Vector3(27, 22.3f, 0), "1");
		Zaznacz(new Vector3(10.8f, 7.8f, 0), new Vector3(11.2f, 8.2f, 0));
		GameObject gornik = Assert.Single(Panel.zaznaczoneJednostki);
		Wyslij(new Vector3(14, 8, 0));
		for (int i = 0; i < 600 && gornik.activeSelf; i++) Graj("frames 1");
		gornik.GetComponent<Dane>().Zaatakowano(1000);
		// By 26 s the computer's builder has come out of its farm site, far from the player's units.
		Graj("wait 25");
		Dane[] zPaskiem = new[] { "1", "2" }.SelectMany(GameObject.FindGameObjectsWithTag).Select(g => g.GetComponent<Dane>()).Where(d => d && d.pasekZdrowia).ToArray();
		Assert.Equal(GameObject.Find("CanvasSwiat").transform.childCount - 1, zPaskiem.Length);
		Assert.All(zPaskiem, d => Assert.True(d.name.StartsWith("1") || d.GetComponent<Dostrzezony>().ilosc > 0, d.name));
		// Unity ends the mine's routine at the dead worker: it is not shown again.
		Assert.StartsWith("Kopalnia.Dzialanie: MissingReferenceException", Assert.Single(PlayerLoop.Errors));
	}
}
