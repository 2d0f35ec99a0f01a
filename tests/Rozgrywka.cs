using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the game through the example's own input lines and reads what it shows.</summary>
public abstract class Rozgrywka
{
	protected Rozgrywka() : this("Gra") { }

	/// <summary>The tests keep their PlayerPrefs apart from the user's, and each starts without any.</summary>
	static readonly string daneAplikacji = Path.Combine(Path.GetTempPath(), "Tests-" + Environment.ProcessId);

	protected Rozgrywka(string scena)
	{
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", daneAplikacji);
		if (Directory.Exists(daneAplikacji)) Directory.Delete(daneAplikacji, true);
		PlayerLoop.Reset();
		StanPaska.spr = false;
		Sceny.Zarejestruj();
		PlayerLoop.Load(scena);
	}

	/// <summary>Runs the lines as the example reads them from standard input; returns what it printed.</summary>
	protected static string Graj(string wejscie)
	{
		var wyjscie = new StringWriter();
		foreach (string linia in wejscie.Split('\n')) Program.Polecenie(linia, wyjscie);
		return wyjscie.ToString();
	}

	protected static string Ekran(string filtr) => Graj("screen " + filtr);

	/// <summary>The screen position of a world point, as "X Y".</summary>
	protected static string Na(Vector3 swiat)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(swiat);
		return FormattableString.Invariant($"{p.x:0} {p.y:0}");
	}

	protected static void Zaznacz(Vector3 od, Vector3 @do) =>
		Graj($"mouse {Na(od)}\npress 0\nframes 1\nmouse {Na(@do)}\nframes 1\nrelease 0\nframes 2");

	protected static void Wyslij(Vector3 cel) => Graj($"mouse {Na(cel)}\npress 1\nframes 1\nrelease 1\nframes 1");

	protected static GameObject[] Wszystkie(string tag, string rodzaj) =>
		GameObject.FindGameObjectsWithTag(tag).Where(g => g.name.Substring(2, 1) == rodzaj).ToArray();

	protected static T Komponent<T>(string sciezka) => GameObject.Find(sciezka).GetComponent<T>();

	protected static string Tekst(string nazwa) => Komponent<UnityEngine.UI.Text>("CanvasSkalowanieStatic/" + nazwa).text;

	protected static Panel Panel => Komponent<Panel>("Main Camera");

	protected static GameObject Postaw(string prefabrykat, Vector3 pozycja, string wlasciciel = "1") =>
		Sceny.Postawiony(Sceny.prefabrykaty[prefabrykat], wlasciciel, pozycja);

	/// <summary>A unit as Budynek.Szkolenie brings it out: named and tagged for its owner, with a Cel.</summary>
	protected static GameObject Jednostka(string prefabrykat, Vector3 pozycja, string wlasciciel, int kolejkaWartosc = 1)
	{
		var g = (GameObject)UnityEngine.Object.Instantiate(Sceny.prefabrykaty[prefabrykat], pozycja, Quaternion.identity);
		g.name = wlasciciel + g.name;
		g.tag = wlasciciel;
		g.transform.Find("ZnajdzCel").GetComponent<ZnajdzCel>().cel = ((GameObject)UnityEngine.Object.Instantiate(global::Panel.cel, pozycja, Quaternion.identity)).transform;
		if (wlasciciel != "1") g.GetComponent<Dane>().kolejkaWartosc = kolejkaWartosc;
		return g;
	}

	/// <summary>Clicks the bottom bar's button (slot) i of the open window.</summary>
	protected static void Przycisk(int i) =>
		Graj(FormattableString.Invariant($"mouse {1280 * (0.245f + 0.089f * i):0} 60\npress 0\nframes 1\nrelease 0\nframes 1"));

	protected static Surowce Gracz => Komponent<Surowce>("Surowce/1");

	protected static void BezBledow() => Assert.Empty(PlayerLoop.Errors);

	protected class Blisko : System.Collections.Generic.IEqualityComparer<float>
	{
		readonly float tolerancja;
		public Blisko(float tolerancja) { this.tolerancja = tolerancja; }
		public bool Equals(float a, float b) => Mathf.Abs(a - b) <= tolerancja;
		public int GetHashCode(float a) => 0;
	}
}
