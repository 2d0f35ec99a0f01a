/*
 * Keeps difficulty and shadows in one two-digit PlayerPrefs string (default "20") and applies them
 * to the resource multiplier and the daylight. Start applies both once without saving, then sets
 * spr and hides the menu. After that, each Poziom or Swiatlo call first saves the pending digit
 * held in znak and then applies it, so repeated calls cycle the settings.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MenuPodreczne : MonoBehaviour {
	private string ustawienia;
	private bool spr;
	private Light swiatlo;
	private string[] znak;

	public void Start(){
		name = "MenuPodreczne";
		if (PlayerPrefs.GetString ("ustawienia").Length == 0)
			PlayerPrefs.SetString ("ustawienia", "20");
		znak = new string[2];
		ustawienia = PlayerPrefs.GetString ("ustawienia");
		znak [0] = ustawienia.Substring (0, 1);
		swiatlo = GameObject.Find ("Swiatla/Dzien").GetComponent<Light> ();
		Poziom ();
		Swiatlo ();
		spr = true;
		gameObject.SetActive (false);
	}

	public void NowaGra(){
		Application.LoadLevel (Application.loadedLevel);
	}

	public void Poziom(){
		string ustawienia = this.ustawienia.Substring (0, 1);
		if (spr) {
			this.ustawienia = this.ustawienia.Remove (0, 1);
			this.ustawienia = this.ustawienia.Insert (0, znak [0]);
			PlayerPrefs.SetString ("ustawienia", this.ustawienia);
		}
		string trudnosc = "";
		float s = 0;
		// Each branch applies the current level and queues the next in znak[0], cycling 0 to 4;
		// stored 2 shows MEDIUM with multiplier 1, and the next call saves 3.
		if (znak [0] == "0") {
			trudnosc = "VERY EASY";
			znak [0] = "1";
			s = 0.5f;
		}
		else if (znak [0] == "1") {
			trudnosc = "EASY";
			znak [0] = "2";
			s = 0.75f;
		}
		else if (znak [0] == "2") {
			trudnosc = "MEDIUM";
			znak [0] = "3";
			s = 1;
		}
		else if (znak [0] == "3") {
			trudnosc = "HARD";
			znak [0] = "4";
			s = 1.5f;
		}
		else if (znak [0] == "4") {
			trudnosc = "VERY HARD";
			znak [0] = "0";
			s = 2;
		}
		GameObject.FindGameObjectWithTag ("Surowce").transform.GetChild (1).GetComponent<Surowce> ().mnoznik = s;
		transform.GetChild (1).GetComponent<Text> ().text = "DIFFICULITY: " + trudnosc;
	}

	public void Swiatlo(){
		Text tekst = transform.GetChild (2).GetComponent<Text>();
		if(spr){
			ustawienia = ustawienia.Remove(1,1);
			ustawienia = ustawienia.Insert(1,znak[1]);
			PlayerPrefs.SetString("ustawienia",ustawienia);
		}

		// Digit 0 means shadows on; znak[1] queues the opposite digit, so calls toggle.
		if (ustawienia.Substring(1,1)=="0") {
			tekst.text = "SHADOWS: ON";
			swiatlo.shadows = LightShadows.Hard;
			znak[1]="1";
		} else {
			tekst.text = "SHADOWS: OFF";
			swiatlo.shadows = LightShadows.None;
			znak[1]="0";
		}
	}

	public void Zakoncz(){
		Application.Quit ();
	}
}
