using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BudowaBudynkow:MonoBehaviour {
	public GameObject budowa;   //GameObject budowanego obiektu
	public Vector3[] koszt;   //X = ilość złota, Y = ilość drewna, Z = rozmiar budowy
	
	bool gotowe;   //czy miejsce jest wolne
	Transform kamera;   //aktualna kamera
	int qGlobalne;   //przekazanie id do funkcji w innej coroutynie
	bool stop;  //zatrzymuje funkcjonalność myszki
	
	//wywoływane na samym początku
	public virtual void Start() {
		kamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
		kamera.GetComponent<Panel>().ogranicz = true;
	}
	
	//wywoływane za każdym razem przed frame-m
	public virtual void Update() {
		if(!stop)
			Myszka();
		if(gotowe)
			MiejsceBudowySpr();
	}
	
	//wywyoływane pod telefon
	public virtual void Dotyk() {
		if(Input.touchCount > 0) {
			Vector2 pozycja = Input.GetTouch(0).position;
			// Only touches in the bottom sixth of the screen count as bar presses; Screen.height/6
			// is integer division, e.g. 1080 gives 180 pixels.
			if((pozycja.y - Screen.height/6) < 0) {
				Vector3 pozycja_viewport = Camera.main.ScreenToViewportPoint(pozycja);   //pozycja przycisku
				// Buttons start at viewport x 0.205 and are 0.08 wide with a 0.089 step, so the
				// 0.009 gaps between them pick nothing.
				float pozycja_x = 0.205f;   //startowa pozycja x
				for (int i = 0;i < transform.childCount;i++) {
					if(pozycja_viewport.x >= pozycja_x && pozycja_viewport.x < pozycja_x + 0.08f) {
						Sprawdz(i);
						break;
					}
					pozycja_x += 0.089f;
				}
			}
		}
	}
	
	//wywoływane na kompie
	public virtual void Myszka() {
		if(Input.GetMouseButtonDown(0)) {
			if((Input.mousePosition.y - Screen.height/6) < 0) {
				Vector3 pozycja_viewport = Camera.main.ScreenToViewportPoint(Input.mousePosition);   //pozycja przycisku
				float pozycja_x = 0.205f;   //startowa pozycja x
				for(int i = 0;i < transform.childCount;i++) {
					if(pozycja_viewport.x >= pozycja_x && pozycja_viewport.x < pozycja_x + 0.08f) {
						Sprawdz(i);
						break;
					}
					pozycja_x += 0.089f;
				}
			}
		}
	}
	
	public virtual void Sprawdz(int q) {
		gotowe = false;
		Panel panel = kamera.GetComponent<Panel>();   //skrypt panel
		Surowce surowce = GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent<Surowce>();
		// Remaining gold and lumber after paying; a negative entry is the shortfall, which the
		// message shows by negating it, e.g. 30 - 50 = -20 gives 20G.
		int[] ilosc = new int [2] {(int)(surowce.surowiec[0] - koszt[q].x),(int)(surowce.surowiec[1] - koszt[q].y)};   //X = gold, Y = lumber
		int p = 0;
		// Stops at the first resource that falls short, so when gold is short the lumber shortfall
		// is not reported.
		for(;p < 2;p++)
			if(ilosc[p] < 0)
				break;
		if(p == 2) {
			StartCoroutine(MiejsceBudowy(q));
			panel.stop = true;
		}
		else {
			if(p == 0)
				panel.Komunikat("Not enough gold!(" + (-ilosc[0] + "G)"));
			if(p == 1)
				panel.Komunikat("Not enough lumber!(" + (-ilosc[1] + ")"));
		}
	}
	
	//oczekiwanie na genracje budowli, nim będzie można wybrać pozycję
	public virtual IEnumerator MiejsceBudowy(int q) {
		// Waits one tenth of a second before placement is accepted, so the click that chose the
		// building is not also read as the build spot.
		yield return new WaitForSeconds(0.1f);
		gotowe = true;
		qGlobalne = q; //potrzebne dla innej coroutyny
	}
	
	//sprawdza czy wciśnięto mysz/dotknięto ekranu by ustawić budynek i w zależności od wyboru kontynuuje budowę
	public virtual void MiejsceBudowySpr() {
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(1)) {
			Vector3 pozycja = kamera.GetComponent<WyznaczanieDystansu>().GetWorldPositionOnPlane(Input.mousePosition);   //wylicza pozycje na płaszczyźnie
			//SPRAWDZA CZY MOŻNA BUDOWAĆ
			Siatka siatka = kamera.GetComponent<Siatka>();   //pobiera skrypt siatki
			// The grid check uses the footprint size from the z component, truncated to int, so
			// fractional sizes round down.
			if(siatka.Spr(pozycja, (int)koszt[qGlobalne].z)) {
				// Snap to whole grid units only after the check passes; this builds a Vector2, so
				// the z coordinate is dropped.
				pozycja = new Vector2(Mathf.Round(pozycja.x), Mathf.Round(pozycja.y));
				//rozpocznij budowę
				StartCoroutine(Droga(Panel.wlasciciel,pozycja,qGlobalne));
			}
			else
				kamera.GetComponent<Panel>().Komunikat("Unavailable to build there!");
		}
	}
	
	//rozpoczyna budowę
	//pierw blokuje rozgrywkę i zmuszę gracza by osobnik gdzieś się udał
	//następnie zaczyna budowę i na sam koniec zajmuje pola siatki
	public virtual IEnumerator Droga(GameObject obiekt, Vector2 pozycja, int q) {
		//ustawienie stanu panelu myszki
		stop = true;
		Siatka siatka = kamera.GetComponent<Siatka>();
		Panel panel = kamera.GetComponent<Panel>();
		siatka.Ustaw(pozycja,obiekt);   //przypisaje obiekt do siatki ustawiając mu ogólną wysokość
		panel.ogranicz = false;
		panel.stop = false;
		gotowe = false;
		panel.niezbednaZdolnosc = true;
		AI ai = obiekt.GetComponent<AI>();
		// The delay lets the panel state set above take effect before the buttons and the
		// background are removed.
		yield return new WaitForSeconds(0.1f);
		for (int i = 0;i < transform.childCount;i++)    //usuwa childów
			Destroy(transform.GetChild(i).gameObject);
		GetComponent<Image>().enabled = false;    //usuwa tło
		
		// Siatka lays the path one tile a frame: waits until the unit has set off (unless it already
		// stands at the spot), then until it stops, polling every tenth of a second.
		while (!ai.ruch && Vector2.Distance(obiekt.transform.position, pozycja) >= 2)
			yield return new WaitForSeconds(0.1f);
		while (ai.ruch)
			yield return new WaitForSeconds(0.1f);
		
		//sprawdzenie jeszcze raz
		if(Vector2.Distance(obiekt.transform.position, pozycja) < 2 && siatka.Spr(pozycja, (int)koszt[q].z)) {
			Surowce surowce = GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent<Surowce>();
			// Resources are taken only here, once building really starts; Sprawdz only checks
			// them.
			surowce.StanSurowca(0, -(int)koszt[q].x);
			surowce.StanSurowca(1, -(int)koszt[q].y);
			siatka.ZmianaPol(pozycja,(int)koszt[q].z , true);
			//niweluje dziwne miejsca
			if(koszt[q].z == 2)
				pozycja = new Vector2(pozycja.x - 1/koszt[q].z, pozycja.y - 1/koszt[q].z);
			
			//budowa
			GameObject budynek = (GameObject)Instantiate(budowa, pozycja, budowa.transform.rotation);
			budynek.GetComponent<Budowa>().Zacznij(q,obiekt,budynek.transform.localScale.x*koszt[q].z,"1");
			budynek.tag = "1";
			budynek.name = "1" + budynek.name;
			q = -1;
		}
		//ZNISZCZENIE PRZYCISKU
		Destroy(gameObject);
	}
	
	//zwrot zasobów
	public virtual void Zwrot(int q) {
		Surowce surowce = GameObject.FindGameObjectWithTag("Surowce").transform.Find("1").GetComponent<Surowce>();
		surowce.StanSurowca(0, (int)koszt[q].x);
		surowce.StanSurowca(1, (int)koszt[q].y);
	}
	
	public virtual void OnDestroy() {
		kamera.GetComponent<Panel>().stop = false;
	}
}
