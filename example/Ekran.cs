/*
 * Lists the active scene as text. Wypisz starts at each root object, and Obiekt walks the children
 * depth first, building a slash-joined path such as Mapa/Pozycje/1. Opis turns one transform into
 * a line giving its tag, layer and position, plus whatever text, image, light, renderer, texture
 * or animation it carries.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>What a player would read off the screen: one line for each active object.</summary>
public static class Ekran
{
	public static void Wypisz(TextWriter wyjscie, string filtr)
	{
		foreach (GameObject g in SceneManager.GetActiveScene().GetRootGameObjects())
			Obiekt(wyjscie, g.transform, g.name, filtr);
	}

	static void Obiekt(TextWriter wyjscie, Transform t, string sciezka, string filtr)
	{
		// Returning here also skips the whole subtree, so children of a switched-off object are
		// never listed.
		if (!t.gameObject.activeSelf) return;
		// A null filter lists everything; otherwise only paths containing it are printed, but
		// children are still searched.
		if (filtr == null || sciezka.Contains(filtr)) wyjscie.WriteLine(Opis(t, sciezka));
		for (int i = 0; i < t.childCount; i++)
			Obiekt(wyjscie, t.GetChild(i), sciezka + "/" + t.GetChild(i).name, filtr);
	}

	public static string Opis(Transform t, string sciezka)
	{
		var s = new StringBuilder($"{sciezka} tag={t.tag} layer={t.gameObject.layer} pos={t.position}");
		if (t.eulerAngles != Vector3.zero) s.Append($" rot={t.eulerAngles}");
		if (t.GetComponent<Text>() is Text tekst) s.Append($" text=\"{tekst.text}\" {tekst.color}");
		if (t.GetComponent<Image>() is Image obraz) s.Append($" image={(obraz.enabled ? "on" : "off")} {obraz.color}");
		if (t.GetComponent<Light>() is Light swiatlo)
			s.Append($" light={(swiatlo.enabled ? "on" : "off")} shadows={swiatlo.shadows} range={swiatlo.range:0.00} intensity={swiatlo.intensity:0.00}");
		if (t.GetComponent<Renderer>() is Renderer r)
		{
			s.Append($" renderer={(r.enabled ? "on" : "off")}");
			// An unnamed texture is shown by its size and its count of pixels with alpha 0.
			if (r.material.mainTexture is Texture2D tex && tex.name == "")
			{
				int czyste = 0;
				foreach (Color32 p in tex.GetPixels32()) if (p.a == 0) czyste++;
				s.Append($" texture={tex.width}x{tex.height} clear={czyste}");
			}
			else if (r.material.mainTexture != null) s.Append($" texture={r.material.mainTexture.name}");
		}
		if (t.GetComponent<Animation>() is Animation a && a.playing != null) s.Append($" clip={a.playing}");
		return s.ToString();
	}
}
