using UnityEngine;
using System.Collections;

public class Drwal : MonoBehaviour {
	[HideInInspector]	public AI ai;
	[HideInInspector] 	public Transform cel;
	[HideInInspector] 	public Vector2 miejscePowrotu;
	[HideInInspector] 	public Surowce surowce;
	public float obrazenia;
	[HideInInspector]	public bool blokada;
	[HideInInspector]	public int surowiec;
	private Transform drzewo;
	private int zebraneLimit;
	public  int zebrane;
	
	public IEnumerator Start () {
		ai = transform.root.GetComponent(typeof(AI)) as AI;
		// The load limit is five blows' worth; with obrazenia 10 the limit is 50.
		zebraneLimit = (int)(obrazenia * 5);
		// The child collection under the "Surowce" object is picked by this unit's parent tag, so
		// each owner's tag must match a child name there.
		surowce = GameObject.FindGameObjectWithTag("Surowce").transform.Find(transform.parent.tag).GetComponent(typeof(Surowce)) as Surowce;
		// Waits a frame so the AI's target finder has set its target before it is read.
		yield return new WaitForEndOfFrame();
		cel = ai.znajdzCel.cel;
		(GetComponent(typeof(CircleCollider2D)) as CircleCollider2D).enabled = true;
	}
	
	public void OnTriggerEnter2D(Collider2D other){
		// Only starts chopping when not already on a tree, gathering wood (surowiec 2) and below
		// the load limit.
		if(!drzewo && surowiec==2 && zebrane<zebraneLimit && other.tag=="Drzewo"){
			// While SzukajCel is growing the collider, the first tree touched becomes the walk
			// target instead of being chopped.
			if(blokada){																				// NIE MOZESZ ZBIERAC
				cel.position = other.transform.position;												// CEL NIEDOSTEPNY
				blokada=false;
			}else{																						// ZEBRAC DRZEWO
				drzewo = other.transform;
				StartCoroutine(ZbieranieDrewna());
			}
		}else if(zebrane>=zebraneLimit && other.tag=="Drzewo")											// LIMIT = POWROT DO MAGAZYNU
			WyznaczCel();
			
		// Building names carry a type marker at index 2 and a one-digit id at index 3; shorter
		// names throw here.
		// Only a load carried home is handed in: the gold, or a full load of wood.
		if(!blokada && surowiec!=0 && zebrane>0 && (surowiec==1 || zebrane>=zebraneLimit) && other.tag==transform.parent.tag && other.name.Substring(2,1)=="B"){	// WEJSCIE W BAZE
			int id = int.Parse(other.name.Substring(3,1));										// IDENTYFIKACJA BUDYNKU
			// Id 3 is accepted as a drop point for any resource, otherwise the id must equal the
			// resource being gathered.
			if(id==3 || id==surowiec)															// MAGAZYN LUB BUDYNEK ZBIORU
				StartCoroutine(KontynuujZbieranie());
		}
	}
	
	public IEnumerator ZmianaZloza(int i){
		(GetComponent(typeof(CircleCollider2D)) as CircleCollider2D).enabled = false;
		if(surowiec!=i){
			if(surowiec==2)
				drzewo = null;																		// ------<| KASUJE DRZEWKO JEZELI 
			surowiec = i;																			// ------<| SUROWIEC DOTYCHCZAS ZBIERANY
		}																							// ------<| TO DREWNO
		yield return new WaitForEndOfFrame();
		(GetComponent(typeof(CircleCollider2D)) as CircleCollider2D).enabled = true;
	}
	
	public IEnumerator ZbieranieDrewna(){
		cel.position = drzewo.position;
		while(drzewo){																				// DRZEWO ISTNIEJE
			ai.Obrot (cel.position);																// OBROT DRWALA
			ai.model.Play("Szkielet|attack1");														// ANIMACJA
			GetComponent<AudioSource>().volume = 1-(Vector2.Distance(Panel.kamera.position+new Vector3(0,8),transform.position)/15);	// GLOSNOSC
			GetComponent<AudioSource>().Play();																		// DZWIEK
			ai.nastepnyAtak = true;																	// TEST ANIMACJI
			// The blow lands half an attack period after the swing starts, so the tree may be gone
			// by then.
			yield return new WaitForSeconds(ai.staty[1]/2);											// PIERWSZY CIOS PO POLOWIE CZASU ATAKU
			if(!drzewo){																			// SPRAWDZENIE CZY DRZEWO NADAL ISTNIEJE
				if(zebrane<zebraneLimit)															// LIMIT DREWNA
					StartCoroutine(SzukajCel());													// SZUKANIE NOWEGO DRZEWA
				else																				// LUB(LIMIT)
					WyznaczCel();																	// POWROT DO MAGAZYNU
				break;																				// KONIEC PETLI
			}
			if(zebrane==0){																			// PIERWSZE ZBIERANIE
				transform.Find("Drewno").GetComponent<Renderer>().enabled = true;					// WYSWIETL DREWNO W RECE
			}
			// The load rises by a full blow even when the tree has less health left.
			zebrane = (int)(zebrane + obrazenia);													// ZBIERANE NA BIEZACO
			if((drzewo.GetComponent(typeof(Drzewo)) as Drzewo).UtrataZdrowia((int)obrazenia,transform.position)){	// SPRAWDZENIE CZY DRZEWO NADAL ISTNIEJE
				drzewo=null;																		// USUNIECIA DRZEWA Z SKRYPTU
				if(zebrane<zebraneLimit)															// LIMIT DREWNA
					StartCoroutine(SzukajCel());													// SZUKANIE NOWEGO DRZEWA
				else																				// LUB(LIMIT)
					WyznaczCel();																	// POWROT DO MAGAZYNU
				break;																				// KONIEC PETLI
			}
			// A load that reaches or passes the limit (a blow that does not divide it) goes home.
			if(zebrane>=zebraneLimit){																// SPRAWDZENIE CZY PELNY LIMIT
				WyznaczCel();																		// POWROT DO MAGAZYNU
				break;																				// KONIEC PETLI
			}
			yield return new WaitForSeconds(ai.staty[1]);											// CZEKA DO NASTEPNEGO CIOSU
			ai.nastepnyAtak = false;																// TEST ANIMACJI
		}
		if(drzewo)drzewo=null;																		// JEZELI NADAL ISTNIEJE
		ai.nastepnyAtak=false;
	}
	
	public IEnumerator KontynuujZbieranie(){
		// Resource slots are zero-based, hence surowiec minus one.
		surowce.StanSurowca(surowiec-1,zebrane);													// ODSYLA ZEBRANE SUROWCE DO MAGAZYNU
		(GetComponent(typeof(CircleCollider2D)) as CircleCollider2D).radius = 0.8f;
		cel.position = miejscePowrotu;																// WYZNACZA PONOWNIE CEL = ZLOZE
		for(int i=0;i<transform.childCount;i++)
			transform.GetChild(i).GetComponent<Renderer>().enabled=false;							// KASUJE ZBIERANE SUROWCE W RECE
		zebrane = 0;
		// Stone gathering stops here; only wood goes on to search for a new tree.
		if(surowiec==1)																				// GDY CEL = ZLOZE KAMIENIA
			yield break;																			// PRZERWANIE METODY
		// Waits one second per unit of distance as a rough walking time before searching.
		yield return new WaitForSeconds(Vector3.Distance(transform.position, miejscePowrotu));															// GDY CEL = ZLOZE DREWNA
		StartCoroutine(SzukajCel());																// WYSZUKIWANIE DRZEWA PONOWNIE PO DOJSCIU
	}

	public IEnumerator SzukajCel(){
		blokada = true;																				// BLOKADA DETEKCI
		CircleCollider2D kolider = GetComponent(typeof(CircleCollider2D)) as CircleCollider2D;		// REFERENCJA DO COLIDERA
		// Fifteen steps of 0.4 grow the radius from 0.8 to at most 6.8.
		for(int i=0;i<15;i++){																		// POWIEKSZANIE COLIDERA (ZAKRESU ZASIEGU)
			if(blokada){																			// TEST CZY POTRZEBA DALEJ WYSZUKIWAC
				yield return new WaitForFixedUpdate();
				kolider.radius+=0.4f;																// ROSNIE O DLUGOSC JEDNEJ SIATKI
			}else
				break;																				//  <|	PRZERWANIE
		}
		kolider.radius = 0.8f;																		// RESETOWANIE COLIDERA
		// Detection stays blocked two more seconds so a nearby tree is walked to rather than
		// chopped at once.
		yield return new WaitForSeconds(2);
		blokada = false;																			//  <| PRZYWRACANIE DETEKCJI DREWNA
	}

	public void WyznaczCel(){
		if(!ai.model["Szkielet|walk"].enabled)ai.model.Play("Szkielet|walk");						// WLACZA ANIMACJE CHODZENIA
		Vector2 miejsce = new Vector2();
		Vector3 pozycja = transform.position;
		float odleglosc = Mathf.Infinity;
	
		foreach(GameObject magazyn in surowce.posiadaneBudynkiSurowce){								// PRZELICZENIE POPRZECH DISTANCE MAGAZYNOW GRACZA
			float analiza = Vector2.Distance(pozycja,magazyn.transform.position);					// ODLEGLOSC Z ALGORYTMU
			string id = magazyn.name.Substring(3,1);												// MAGAZYN (3) LUB BUDYNEK TEGO SUROWCA
			if(analiza<odleglosc && (id=="3" || id==surowiec.ToString())){							// JEZELI JEST NAJBLIZSZYM MAGAZYNEM 
				odleglosc = analiza;
				miejsce = magazyn.transform.position;
			}
		}
		(GetComponent(typeof(CircleCollider2D)) as CircleCollider2D).radius = 0.5f;
		miejscePowrotu = cel.position;																// ZAPISANIE POPRZECZNEJ POZYCJI
		// A zero position means no storehouse was found, so the target stays at the old place; a
		// storehouse standing exactly at the origin is treated the same way.
		if(miejsce!=Vector2.zero)																	// MAGAZYN ISTNIEJE 
			cel.position = miejsce;																	// USTAWIENIE CELU
	}
}
