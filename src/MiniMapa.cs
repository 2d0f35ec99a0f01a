/*
 * Places team-coloured markers on a minimap that fits the world's longer side into 232 units.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MiniMapa : MonoBehaviour {
	public Color32[] kolorDruzyny;
	private GameObject kwadrat;
	private float dzielnik;
	private Transform mapka;
	private Vector2 rozmiar;

	public void Start () {
		rozmiar = GetComponent<Siatka>().rozmiarSwiata;
		// A world of 100 by 50 gives dzielnik 2.32.
		if(rozmiar.x>=rozmiar.y) dzielnik=232/rozmiar.x;
		else dzielnik=232/rozmiar.y;
		mapka = GameObject.Find("CanvasSkalowanieStatic/Mapka").transform;
		kwadrat = mapka.GetChild(0).gameObject;
		kwadrat.transform.localScale = new Vector3 (dzielnik, dzielnik);
	}

	public Transform StworzZnacznik(string i){
		Transform znacznik = ((GameObject)Instantiate(kwadrat, Vector2.zero, Quaternion.identity)).transform;
		znacznik.SetParent (mapka);
		// The team digit is 1-based.
		znacznik.GetComponent<Image> ().color = kolorDruzyny [int.Parse (i)-1];
		znacznik.GetComponent<Image> ().enabled = true;
		return znacznik;
	}

	public Vector2 Odswiez(Vector2 pozycja){
		// Recentres on the world's middle and scales: (75,25) in that world gives (58,0).
		return new Vector2((pozycja.x-rozmiar.x/2)*dzielnik, (pozycja.y-rozmiar.y/2)*dzielnik);
	}
}
