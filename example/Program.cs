using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: builds scene "Gra" (or "Edytor" with the argument edytor), then reads one input event
/// a line from standard input and runs the player loop, until the input ends or the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Sceny.Zarejestruj();
		PlayerLoop.Load(args.Length > 0 && args[0] == "edytor" ? "Edytor" : "Gra");
		string linia;
		while (!PlayerLoop.Quitting && (linia = Console.ReadLine()) != null)
			Polecenie(linia, Console.Out);
	}

	static float L(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static void Polecenie(string linia, System.IO.TextWriter wyjscie)
	{
		string[] c = linia.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (c.Length == 0 || c[0].StartsWith("#")) return;
		switch (c[0])
		{
			case "mouse": Input.Feed.MouseTo(L(c[1]), L(c[2])); break;
			case "press": Input.Feed.Press(int.Parse(c[1])); break;
			case "release": Input.Feed.Release(int.Parse(c[1])); break;
			case "key": Input.Feed.Key(Enum.Parse<KeyCode>(c[1])); break;
			case "axis": Input.Feed.Axis(c[1], L(c[2])); break;
			case "scroll": Input.Feed.Scroll(L(c[1])); break;
			case "touch":
				for (int i = 1; i + 2 < c.Length; i += 3)
					Input.Feed.Touch(L(c[i]), L(c[i + 1]), Enum.Parse<TouchPhase>(c[i + 2]));
				break;
			case "button": Przycisk(c[1]); break;
			case "wait": Klatki((int)Math.Round(L(c[1]) * 60)); break;
			case "frames": Klatki(int.Parse(c[1])); break;
			case "screen": Ekran.Wypisz(wyjscie, c.Length > 1 ? linia.Trim().Substring(7) : null); break;
			default: Console.Error.WriteLine("unknown input: " + linia); break;
		}
	}

	static void Klatki(int ile)
	{
		for (int i = 0; i < ile && !PlayerLoop.Quitting; i++) PlayerLoop.Frame();
	}

	/// <summary>Presses the UI Button of the active object with that name.</summary>
	public static void Przycisk(string nazwa)
	{
		foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects())
		{
			Button b = Szukaj(g.transform, nazwa);
			if (b != null) { b.onClick.Invoke(); return; }
		}
		Console.Error.WriteLine("no button: " + nazwa);
	}

	static Button Szukaj(Transform t, string nazwa)
	{
		if (!t.gameObject.activeSelf) return null;
		if (t.name == nazwa && t.GetComponent<Button>() is Button b) return b;
		for (int i = 0; i < t.childCount; i++)
			if (Szukaj(t.GetChild(i), nazwa) is Button d) return d;
		return null;
	}
}
