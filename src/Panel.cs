/*
 * Drives the match's camera, unit selection, unit orders, pause, messages and end of game from one
 * component. Start gives each non-"B" unit tagged "1" or "2" its own target marker and caches the
 * canvases, the Siatka grid and the camera limits. Each frame Update sends one touch to Dotyk, two
 * touches to Multi and no touch to Myszka. Dotyk and Myszka pan the camera or give orders, while
 * Multi and a left-mouse drag build a screen rectangle that Znajdz turns into the selection.
 * Orders split units by a name character into up to three groups, which Siatka.Ustaw places in
 * lines, some after a delay through Odczekaj. The okres cooldown, shared by these methods, keeps
 * the lift that ends a pan or a box from also giving an order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class Panel : MonoBehaviour {
	/// <summary>
	/// Text that Wyswietl sets and later clears.
	/// </summary>
	public Text komunikat;
	/// <summary>
	/// Layers that the order raycast tests at the clicked point, so only objects on them can be an
	/// order's target.
	/// </summary>
	public LayerMask layerMask;
	/// <summary>
	/// Screen-space box drawn while dragging. It is resized to zero when a selection ends.
	/// </summary>
	public Image poleZaznaczenia;


	/// <summary>
	/// When ogranicz is set, touches and clicks in the bottom sixth of the screen are ignored, and
	/// the next Znajdz destroys the first child of the static canvas unless niezbednaZdolnosc is
	/// set. stop halts all of Update's input handling.
	/// </summary>
	[HideInInspector]
	public bool
		niezbednaZdolnosc,
		ogranicz,
		pauza,
		stop;

	/// <summary>
	/// Current selection, rebuilt by Znajdz. Entries can become destroyed objects, which the order
	/// code skips.
	/// </summary>
	[HideInInspector]
	public List<GameObject> zaznaczoneJednostki = new List<GameObject>();

	Transform canvas;
	Transform canvasDynamo;
	/// <summary>
	/// Cooldown that gates touch orders. Pan sets it to 1, an order to 2 and a two-finger box to 3.
	/// </summary>
	int okres;
	GameObject menuPodreczne;

	/// <summary>
	/// Screen point where the left-mouse drag began. Vector2.zero means no drag is in progress.
	/// </summary>
	Vector2 staraPozycja;
	Transform canvasSwiat;
	/// <summary>
	/// Pool that Znajdz searches, filled by OnTriggerEnter2D and shrunk by Czysc and Znajdz.
	/// </summary>
	List<GameObject> jednostkiLista = new List<GameObject>();
	GameObject pasekZdrowia;
	/// <summary>
	/// Upper camera bounds, computed in Start from the map size.
	/// </summary>
	Vector2 limitRuchu;
	Siatka siatka;

	/// <summary>
	/// Statics outlive a scene reload, which is why Start reassigns all three.
	/// </summary>
	[System.NonSerialized] public static GameObject cel;
	[System.NonSerialized] public static Transform kamera;
	[System.NonSerialized] public static GameObject wlasciciel;

	IEnumerator Start() {
		Camera.main.aspect = 16.0f / 9.0f;
		cel = GameObject.Find("Cel");
		// For each unit whose name does not have "B" at index 2, clone the Cel template at the
		// unit's position and give that clone to the unit's ZnajdzCel child. The static cel stays
		// the template.
		GameObject[] gracz = GameObject.FindGameObjectsWithTag("1");
		for (int i = 0; i < gracz.Length; i++) {
			if (gracz[i].name.Substring(2, 1) != "B") {
				GameObject nowy;
				nowy = (GameObject)Instantiate(cel, gracz[i].transform.position, Quaternion.identity);
				nowy.name = "Cel";
				((ZnajdzCel)gracz[i].transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel))).cel = nowy.transform;
			}
		}
		GameObject[] ai = GameObject.FindGameObjectsWithTag("2");
		for (int i = 0; i < ai.Length; i++) {
			if (ai[i].name.Substring(2, 1) != "B") {
				GameObject nowy;
				nowy = (GameObject)Instantiate(cel, ai[i].transform.position, Quaternion.identity);
				nowy.name = "Cel";
				((ZnajdzCel)ai[i].transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel))).cel = nowy.transform;
			}
		}
		// A scene started again after the end of a game or from the pause menu runs.
		Time.timeScale = 1;
		kamera = this.transform;
		siatka = (Siatka)this.GetComponent(typeof(Siatka));
		// A map of 50 by 40, for example, gives limits of (45, 29).
		Vector2 rozmiarMapy = siatka.rozmiarSwiata;
		limitRuchu = new Vector2(rozmiarMapy.x - 5, rozmiarMapy.y - 11);
		// Cleared because the static still holds the previous scene's object after a reload.
		wlasciciel = null;
		canvas = GameObject.Find("CanvasSkalowanieStatic").transform;
		canvasDynamo = GameObject.Find("CanvasSkalowanie").transform;
		menuPodreczne = canvasDynamo.Find("MenuPodreczne").gameObject;
		canvasSwiat = GameObject.Find("CanvasSwiat").transform;
		pasekZdrowia = canvasSwiat.transform.Find("Status").gameObject;
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// nazwa "1" shows the loss banner and any other value shows the win banner. Time is then
	/// frozen, and the scene is reloaded 2 seconds of real time later.
	/// </summary>
	public void ZakonczenieRozgrywki(string nazwa) {
		Text napis = (Text)canvas.Find("Napis").GetComponent(typeof(Text));
		napis.gameObject.SetActive(true);
		if (nazwa == "1") {
			napis.color = new Color32(255, 0, 0, 255);
			napis.text = "DEFEATED!";
		}
		else {
			napis.color = new Color32(0, 0, 255, 255);
			napis.text = "VICTORY!";
		}
		Time.timeScale = 0;
		StartCoroutine(Tymczasowe());
	}

	/// <summary>
	/// Uses real time because ZakonczenieRozgrywki has set timeScale to 0, and a scaled wait would
	/// never finish.
	/// </summary>
	public IEnumerator Tymczasowe() {
		yield return new WaitForSecondsRealtime(2);
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	void OnTriggerEnter2D(Collider2D other) {
		// Only objects tagged "1" are added. The Contains check keeps each one in the list once.
		if (other.tag == "1" && !jednostkiLista.Contains(other.gameObject)) {
			jednostkiLista.Add(other.gameObject);
		}
	}

	/// <summary>
	/// okres drops by 5 on each frame without touches, so one free frame clears the cooldown that
	/// the pan (1), order (2) or box (3) code sets. Frames without touches read the mouse.
	/// </summary>
	void Update() {
		if (!stop) {
			int i = Input.touchCount;
			if (i == 1) {
				Dotyk();
			}
			else if (i >= 2) {
				Multi();
			}
			else {
				okres -= 5;
				Myszka();
			}
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Pauza();
			}
		}
	}

	/// <summary>
	/// Toggles pause. timeScale 0 also stops scaled coroutines such as Odczekaj and Wyswietl until
	/// the game resumes.
	/// </summary>
	public void Pauza() {
		if (!pauza) {
			pauza = true;
			Time.timeScale = 0;
			menuPodreczne.SetActive(true);
		}
		else {
			pauza = false;
			Time.timeScale = 1;
			menuPodreczne.SetActive(false);
		}
	}

	/// <summary>
	/// Clones the Status template under the world canvas, tilted -40 degrees about x, and returns
	/// its Image. The caller positions the bar.
	/// </summary>
	public Image PasekStanuZdrowia() {
		GameObject status = (GameObject)Instantiate(pasekZdrowia, Vector2.zero, Quaternion.Euler(-40, 0, 0));
		status.transform.SetParent(canvasSwiat);
		return (Image)status.GetComponent(typeof(Image));
	}

	/// <summary>
	/// The level goes up before the check, so any call past level 3 does nothing. Index 3 adds 10%
	/// damage to the units that stand, any other index 12 armour.
	/// </summary>
	public void UlepszJednostki(string id, int i) {
		// id names both the child that holds the upgrade levels and the tag of the units upgraded.
		Surowce surowce = (Surowce)GameObject.FindGameObjectWithTag("Surowce").transform.Find(id).GetComponent(typeof(Surowce));
		surowce.stanRozbudowy[i]++;
		if (surowce.stanRozbudowy[i] > 3) {
			return;
		}
		if (i == 3) {
			GameObject[] obiekty = GameObject.FindGameObjectsWithTag(id);
			for (int j = 0; j < obiekty.Length; j++) {
				if (obiekty[j].name.Substring(2, 1) != "B") {
					((AI)obiekty[j].GetComponent(typeof(AI))).staty[0] += ((AI)obiekty[j].GetComponent(typeof(AI))).staty[0] * 0.1f;
				}
			}
		}
		else {
			GameObject[] obiekty = GameObject.FindGameObjectsWithTag(id);
			for (int k = 0; k < obiekty.Length; k++) {
				if (obiekty[k].name.Substring(2, 1) != "B") {
					((Dane)obiekty[k].GetComponent(typeof(Dane))).pancerz += 12;
				}
			}
		}
	}

	/// <summary>
	/// Handles a single finger. A drag pans the camera. A lift, when the cooldown allows it, orders
	/// the selection to the touched point, in the same way as the right-click code in Myszka.
	/// </summary>
	public void Dotyk() {
		float przesuniecie = 1.5f;
		Touch pierwszy = Input.GetTouch(0);
		if (pierwszy.phase == TouchPhase.Moved) {
			if (pierwszy.deltaPosition.magnitude > 0.5f) {
				// Scales the finger's movement by the ratio of frame time to touch sample time.
				// When that ratio is zero, NaN or infinite, as with a touch deltaTime of zero, 0.1
				// is used instead.
				float skala = Time.deltaTime / pierwszy.deltaTime;
				if (skala == 0 || float.IsNaN(skala) || float.IsInfinity(skala)) {
					skala = 0.1f;
				}
				Vector2 predkosc = pierwszy.deltaPosition * skala;
				// The camera moves opposite the drag. A 40-pixel drag to the right with a ratio of
				// 1 moves it 1 unit to the left.
				Vector3 wektor = new Vector3(-predkosc.x * 0.025f, -predkosc.y * 0.025f, 0);
				gameObject.transform.Translate(wektor);
				transform.position = new Vector3(
					Mathf.Clamp(transform.position.x,5, limitRuchu.x),
					Mathf.Clamp(transform.position.y, -3.5f, limitRuchu.y),
					-8);
				// Blocks an order on the lift that ends this pan, until a frame with no touch
				// drops okres below zero.
				okres = 1;
				return;
			}
		}
		// Orders go out only when a finger lifts, the cooldown has run out and the first selected
		// unit does not have B at index 2 (a destroyed one has no name and is passed over below).
		if (pierwszy.phase == TouchPhase.Ended && zaznaczoneJednostki.Count > 0 && okres <= 0 && (!zaznaczoneJednostki[0] || zaznaczoneJednostki[0].name.Substring(2, 1) != "B")) {
			if (ogranicz) {
				if (Input.mousePosition.y - Screen.height / 6 < 0) {
					return;
				}
			}
			// Sums the live units' positions and splits them into groups by the character at name
			// index 6: "0" goes to the first group, "1" to the second, and anything else to the
			// third.
			Vector3 srednia = new Vector3();
			float odstep = 1.1f;
			List<GameObject> grupaPierwsza = new List<GameObject>();
			List<GameObject> grupaDruga = new List<GameObject>();
			List<GameObject> grupaTrzecia = new List<GameObject>();
			float[] ilosc = new float[3];
			foreach (GameObject jednostka in zaznaczoneJednostki) {
				if (!jednostka) {
					continue;
				}
				srednia += jednostka.transform.position;
				string rodzaj = jednostka.name.Substring(6, 1);
				if (rodzaj == "0") {
					grupaPierwsza.Add(jednostka);
				}
				else if (rodzaj == "1") {
					grupaDruga.Add(jednostka);
				}
				else {
					grupaTrzecia.Add(jednostka);
				}
			}
			// Divides by the units counted above, without the destroyed entries.
			srednia = new Vector3(srednia.x / (grupaPierwsza.Count + grupaDruga.Count + grupaTrzecia.Count), srednia.y / (grupaPierwsza.Count + grupaDruga.Count + grupaTrzecia.Count), 0);

			ilosc[0] = grupaPierwsza.Count;
			ilosc[1] = grupaDruga.Count;
			ilosc[2] = grupaTrzecia.Count;
			int grupy = 0;
			if (ilosc[0] > 0)
				grupy++;
			if (ilosc[1] > 0)
				grupy++;
			if (ilosc[2] > 0)
				grupy++;
			// With two or more groups present, formacja is 1, the truncated 1.5. Later groups are
			// then set back from the line along the travel direction.
			int formacja = 0;
			if (grupy > 1)
				formacja = (int)przesuniecie;
			Vector3 kliknieto = ((WyznaczanieDystansu)GetComponent(typeof(WyznaczanieDystansu))).GetWorldPositionOnPlane(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(kliknieto, Vector2.zero, 100, layerMask);
			// A temporary transform used only for its rotated axes. right points from the group's
			// average position to the target and up runs across it. When the target equals the
			// average, the axes stay the world x and y.
			Transform wektorA = new GameObject().transform;
			Vector3 wektorB = kliknieto - srednia;
			if (wektorB != Vector3.zero) {
				float stopien = Mathf.Atan2(wektorB.y, wektorB.x) * Mathf.Rad2Deg;
				wektorA.rotation = Quaternion.AngleAxis(stopien, Vector3.forward);
			}
			// If the first unit of the first group is farther from the target than the first unit
			// of the next present group, the second and third groups start 2 and 4 scaled seconds
			// later.
			bool opoznienie = false;
			if (ilosc[0] > 0) {
				if (ilosc[1] > 0) {
					if (Vector2.Distance(grupaPierwsza[0].transform.position, kliknieto) > Vector2.Distance(grupaDruga[0].transform.position, kliknieto)) {
						opoznienie = true;
					}
				}
				else if (ilosc[2] > 0) {
					if (Vector2.Distance(grupaPierwsza[0].transform.position, kliknieto) > Vector2.Distance(grupaTrzecia[0].transform.position, kliknieto)) {
						opoznienie = true;
					}
				}
			}
			// A hit means the point lies on a collider in layerMask. Only in this branch do
			// third-group units read its tag to switch resources.
			if (hit) {
				if (hit.transform) {
					string tag = hit.transform.tag;
					if (ilosc[0] > 0) {
						// Units are spaced 1.1 apart across the travel direction. For 3 units the
						// offsets are 1.65, 0.55 and -0.55.
						float licz = odstep * 0.5f * ilosc[0];
						for (int i = 0; i < ilosc[0]; i++) {
							((PoszukujWroga)grupaPierwsza[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaPierwsza[i]);
							licz -= odstep;
						}
					}
					if (ilosc[1] > 0) {
						float licz = odstep * 0.5f * ilosc[1];
						Vector3 przes = wektorA.right * formacja;
						for (int i = 0; i < ilosc[1]; i++) {
							((PoszukujWroga)grupaDruga[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							if (opoznienie) {
								StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz - przes), grupaDruga[i], 2));
							}
							else {
								siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaDruga[i]);
							}
							licz -= odstep;
						}
					}
					if (ilosc[2] > 0) {
						float licz = odstep * 0.5f * ilosc[2];
						Vector3 przes = wektorA.right * -formacja * 2;
						for (int i = 0; i < ilosc[2]; i++) {
							// The character at name index 3 decides which targets a unit can
							// switch to: "3" or "2" for Drzewo, and "3" or "1" for Kopalnia.
							string dodatek = grupaTrzecia[i].name.Substring(3, 1);
							if (tag == "Drzewo") {
								if (dodatek == "3" || dodatek == "2") {
									StartCoroutine(((Drwal)grupaTrzecia[i].transform.Find("Surowce").GetComponent(typeof(Drwal))).ZmianaZloza(2));
								}
							}
							else if (tag == "Kopalnia") {
								if (dodatek == "3" || dodatek == "1") {
									StartCoroutine(((Drwal)grupaTrzecia[i].transform.Find("Surowce").GetComponent(typeof(Drwal))).ZmianaZloza(1));
								}
							}
							if (grupaTrzecia[i].name.Substring(2, 1) == "J") {
								((PoszukujWroga)grupaTrzecia[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							}
							
							if (opoznienie) {
								StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i], 4));
							}
							else {
								siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i]);
							}
							licz -= odstep;
						}
					}
				}
			}
			else {
				if (ilosc[0] > 0) {
					float licz = odstep * 0.5f * ilosc[0];
					Vector3 przes = wektorA.right * formacja;
					for (int i = 0; i < ilosc[0]; i++) {
						((PoszukujWroga)grupaPierwsza[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaPierwsza[i]);
						licz -= odstep;
					}
				}
				if (ilosc[1] > 0) {
					float licz = odstep * 0.5f * ilosc[1];
					Vector3 przes = wektorA.right * formacja;
					for (int i = 0; i < ilosc[1]; i++) {
						((PoszukujWroga)grupaDruga[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						if (opoznienie) {
							StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz - przes), grupaDruga[i], 2));
						}
						else {
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaDruga[i]);
						}
						licz -= odstep;
					}
				}
				if (ilosc[2] > 0) {
					float licz = odstep * 0.5f * ilosc[2];
					Vector3 przes = wektorA.right * -formacja * 2;
					for (int i = 0; i < ilosc[2]; i++) {
						if (grupaTrzecia[i].name.Substring(2, 1) == "J") {
							((PoszukujWroga)grupaTrzecia[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						}
						
						if (opoznienie) {
							StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i], 4));
						}
						else {
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i]);
						}
						licz -= odstep;
					}
				}
			}
			// Destroys the helper object. Otherwise every order would leave an empty GameObject in
			// the scene.
			if (wektorA)
				Destroy(wektorA.gameObject);
			// Keeps the lift of this finger from being read as a new order on the next frames.
			okres = 2;
		}
	}

	/// <summary>
	/// Two fingers draw the selection box between them. When either finger lifts, the box is
	/// selected, and okres is set to 3 so that the remaining finger's lift gives no order.
	/// </summary>
	public void Multi() {
		Touch prawy = Input.GetTouch(1);
		Touch lewy = Input.GetTouch(0);
		if (ogranicz) {
			if (Input.mousePosition.y - Screen.height / 6 < 0) {
				return;
			}
		}
		if (prawy.phase == TouchPhase.Began) {
			poleZaznaczenia.transform.position = lewy.position;
		}
		if (prawy.phase == TouchPhase.Moved || lewy.phase == TouchPhase.Moved) {
			float x = prawy.position.x - lewy.position.x;
			float y = prawy.position.y - lewy.position.y;
			poleZaznaczenia.rectTransform.sizeDelta = new Vector2(Mathf.Abs(x), Mathf.Abs(y));
			// Centres the box between the fingers. With the left finger at (100,100) and the right
			// at (300,200), its size is (200,100) and its centre is (200,150).
			poleZaznaczenia.transform.position = lewy.position - new Vector2(-x / 2, -y / 2);
		}
		if (prawy.phase == TouchPhase.Ended || lewy.phase == TouchPhase.Ended) {
			poleZaznaczenia.rectTransform.sizeDelta = Vector2.zero;
			// Packs the box as max x, min x, max y, min y, which is the order Znajdz compares
			// against.
			int[] pozycja = new int[4];
			if (prawy.position.x > lewy.position.x) {
				pozycja[0] = (int)prawy.position.x;
				pozycja[1] = (int)lewy.position.x;
			}
			else {
				pozycja[0] = (int)lewy.position.x;
				pozycja[1] = (int)prawy.position.x;
			}
			if (prawy.position.y > lewy.position.y) {
				pozycja[2] = (int)prawy.position.y;
				pozycja[3] = (int)lewy.position.y;
			}
			else {
				pozycja[2] = (int)lewy.position.y;
				pozycja[3] = (int)prawy.position.y;
			}
			// Znajdz returns false after removing one destroyed entry, since removal ends its
			// enumeration. Looping retries until a full pass completes.
			while (!Znajdz(pozycja)) {
			}
			okres = 3;
		}
	}

	/// <summary>
	/// Arrow or axis input pans the camera by an eighth of the axis value per frame, clamped to the
	/// map limits. A right click orders the selection in the same way as Dotyk, with no cooldown,
	/// and a left drag draws and applies the selection box.
	/// </summary>
	public void Myszka() {
		float przesuniecie = 1.5f;
		transform.position = new Vector3(
			Mathf.Clamp(transform.position.x + Input.GetAxis("Horizontal") / 8, 5, limitRuchu.x),
			Mathf.Clamp(transform.position.y + Input.GetAxis("Vertical") / 8, -3.45f, limitRuchu.y),
			transform.position.z);
		if (ogranicz) {
			if (Input.mousePosition.y - Screen.height / 6 < 0) {
				return;
			}
		}
		if (Input.GetMouseButtonDown(1) && zaznaczoneJednostki.Count > 0 && (!zaznaczoneJednostki[0] || zaznaczoneJednostki[0].name.Substring(2, 1) != "B")) {
			Vector3 srednia = new Vector3();
			float odstep = 1.1f;
			List<GameObject> grupaPierwsza = new List<GameObject>();
			List<GameObject> grupaDruga = new List<GameObject>();
			List<GameObject> grupaTrzecia = new List<GameObject>();
			float[] ilosc = new float[3];
			foreach (GameObject jednostka in zaznaczoneJednostki) {
				if (!jednostka) {
					continue;
				}
				srednia += jednostka.transform.position;
				string rodzaj = jednostka.name.Substring(6, 1);
				if (rodzaj == "0") {
					grupaPierwsza.Add(jednostka);
				}
				else if (rodzaj == "1") {
					grupaDruga.Add(jednostka);
				}
				else {
					grupaTrzecia.Add(jednostka);
				}
			}
			srednia = new Vector3(srednia.x / (grupaPierwsza.Count + grupaDruga.Count + grupaTrzecia.Count), srednia.y / (grupaPierwsza.Count + grupaDruga.Count + grupaTrzecia.Count), 0);
			ilosc[0] = grupaPierwsza.Count;
			ilosc[1] = grupaDruga.Count;
			ilosc[2] = grupaTrzecia.Count;
			int grupy = 0;
			if (ilosc[0] > 0)
				grupy++;
			if (ilosc[1] > 0)
				grupy++;
			if (ilosc[2] > 0)
				grupy++;
			int formacja = 0;
			if (grupy > 1)
				formacja = (int)przesuniecie;
			Vector3 kliknieto = ((WyznaczanieDystansu)GetComponent(typeof(WyznaczanieDystansu))).GetWorldPositionOnPlane(Input.mousePosition);
			RaycastHit2D hit = Physics2D.Raycast(kliknieto, Vector2.zero, 100, layerMask);
			Transform wektorA = new GameObject().transform;
			Vector3 wektorB = kliknieto - srednia;
			if (wektorB != Vector3.zero) {
				float stopien = Mathf.Atan2(wektorB.y, wektorB.x) * Mathf.Rad2Deg;
				wektorA.rotation = Quaternion.AngleAxis(stopien, Vector3.forward);
			}
			bool opoznienie = false;
			if (ilosc[0] > 0) {
				if (ilosc[1] > 0) {
					if (Vector2.Distance(grupaPierwsza[0].transform.position, kliknieto) > Vector2.Distance(grupaDruga[0].transform.position, kliknieto)) {
						opoznienie = true;
					}
				}
				else if (ilosc[2] > 0) {
					if (Vector2.Distance(grupaPierwsza[0].transform.position, kliknieto) > Vector2.Distance(grupaTrzecia[0].transform.position, kliknieto)) {
						opoznienie = true;
					}
				}
			}
			if (hit) {
				if (hit.transform) {
					string tag = hit.transform.tag;
					if (ilosc[0] > 0) {
						float licz = odstep * 0.5f * ilosc[0];
						for (int i = 0; i < ilosc[0]; i++) {
							((PoszukujWroga)grupaPierwsza[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaPierwsza[i]);
							licz -= odstep;
						}
					}
					if (ilosc[1] > 0) {
						float licz = odstep * 0.5f * ilosc[1];
						Vector3 przes = wektorA.right * formacja;
						for (int i = 0; i < ilosc[1]; i++) {
							((PoszukujWroga)grupaDruga[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							if (opoznienie) {
								StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz - przes), grupaDruga[i], 2));
							}
							else {
								siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaDruga[i]);
							}
							licz -= odstep;
						}
					}
					if (ilosc[2] > 0) {
						float licz = odstep * 0.5f * ilosc[2];
						Vector3 przes = wektorA.right * -formacja * 2;
						for (int i = 0; i < ilosc[2]; i++) {
							string dodatek = grupaTrzecia[i].name.Substring(3, 1);
							if (tag == "Drzewo") {
								if (dodatek == "3" || dodatek == "2") {
									StartCoroutine(((Drwal)grupaTrzecia[i].transform.Find("Surowce").GetComponent(typeof(Drwal))).ZmianaZloza(2));
								}
							}
							else if (tag == "Kopalnia") {
								if (dodatek == "3" || dodatek == "1") {
									StartCoroutine(((Drwal)grupaTrzecia[i].transform.Find("Surowce").GetComponent(typeof(Drwal))).ZmianaZloza(1));
								}
							}
							if (grupaTrzecia[i].name.Substring(2, 1) == "J") {
								((PoszukujWroga)grupaTrzecia[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
							}
							
							if (opoznienie) {
								StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i], 4));
							}
							else {
								siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i]);
							}
							licz -= odstep;
						}
					}
				}
			}
			else {
				if (ilosc[0] > 0) {
					float licz = odstep * 0.5f * ilosc[0];
					Vector3 przes = wektorA.right * formacja;
					for (int i = 0; i < ilosc[0]; i++) {
						((PoszukujWroga)grupaPierwsza[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaPierwsza[i]);
						licz -= odstep;
					}
				}
				if (ilosc[1] > 0) {
					float licz = odstep * 0.5f * ilosc[1];
					Vector3 przes = wektorA.right * formacja;
					for (int i = 0; i < ilosc[1]; i++) {
						((PoszukujWroga)grupaDruga[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						if (opoznienie) {
							StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz - przes), grupaDruga[i], 2));
						}
						else {
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz), grupaDruga[i]);
						}
						licz -= odstep;
					}
				}
				if (ilosc[2] > 0) {
					float licz = odstep * 0.5f * ilosc[2];
					Vector3 przes = wektorA.right * -formacja * 2;
					for (int i = 0; i < ilosc[2]; i++) {
						if (grupaTrzecia[i].name.Substring(2, 1) == "J") {
							((PoszukujWroga)grupaTrzecia[i].transform.Find("PoszukujWroga").GetComponent(typeof(PoszukujWroga))).wartosc = 50;
						}
						
						if (opoznienie) {
							StartCoroutine(Odczekaj((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i], 4));
						}
						else {
							siatka.Ustaw((Vector2)(kliknieto + wektorA.up * licz + przes), grupaTrzecia[i]);
						}
						licz -= odstep;
					}
				}
			}
			if (wektorA)
				Destroy(wektorA.gameObject);
		}
		if (Input.GetMouseButtonDown(0)) {
			staraPozycja = Input.mousePosition;
			poleZaznaczenia.transform.position = staraPozycja;
		}
		if (Input.GetMouseButton(0)) {
			float x = Input.mousePosition.x - staraPozycja.x;
			float y = Input.mousePosition.y - staraPozycja.y;
			poleZaznaczenia.rectTransform.sizeDelta = new Vector2(Mathf.Abs(x), Mathf.Abs(y));
			poleZaznaczenia.transform.position = staraPozycja - new Vector2(-x / 2, -y / 2);
		}
		// Because of the zero check, a drag that began exactly at screen (0,0) is not applied.
		if (Input.GetMouseButtonUp(0) && staraPozycja != Vector2.zero) {
			int[] pozycja = new int[4];
			if (staraPozycja.x > Input.mousePosition.x) {
				pozycja[0] = (int)staraPozycja.x;
				pozycja[1] = (int)Input.mousePosition.x;
			}
			else {
				pozycja[0] = (int)Input.mousePosition.x;
				pozycja[1] = (int)staraPozycja.x;
			}
			if (staraPozycja.y > Input.mousePosition.y) {
				pozycja[2] = (int)staraPozycja.y;
				pozycja[3] = (int)Input.mousePosition.y;
			}
			else {
				pozycja[2] = (int)Input.mousePosition.y;
				pozycja[3] = (int)staraPozycja.y;
			}
			while (!Znajdz(pozycja)) {
			}
			staraPozycja = Vector2.zero;
			poleZaznaczenia.rectTransform.sizeDelta = Vector2.zero;
		}
	}

	/// <summary>
	/// Selects the pool units whose screen positions lie strictly inside the box. Units on the edge
	/// are left out. Non-"B" units replace the selection, which is cleared once on the first match.
	/// If none are found, the first "B" object marked "P" at index 4 becomes the sole selection,
	/// and if nothing matches, the selection stays as it was.
	/// </summary>
	public bool Znajdz(int[] pozycja) {
		// This local shadows the static field, so the static is written below as Panel.wlasciciel.
		GameObject wlasciciel = null;
		bool znaleziono = false;
		bool reset = false;
		GameObject sojusznik = null;
		// sojusznik takes each later "P" candidate, except that once an "H" unit is found, no
		// other non-"B" unit replaces it. The first "B" object marked "P" can still overwrite it.
		foreach (GameObject jednostka in jednostkiLista) {
			if (!jednostka) {
				jednostkiLista.Remove(jednostka);
				return false;
			}
			Vector3 poz = Camera.main.WorldToScreenPoint(jednostka.transform.position);
			if (poz.x < pozycja[0] && poz.x > pozycja[1] && poz.y < pozycja[2] && poz.y > pozycja[3]) {
				string nazwa = jednostka.name.Substring(2, 1);
				if (nazwa != "B") {
					if (!znaleziono && jednostka.name.Substring(4, 1) == "P") {
						sojusznik = jednostka;
						if (nazwa == "H") {
							znaleziono = true;
						}
					}
					if (!reset) {
						reset = true;
						zaznaczoneJednostki.Clear();
					}
					zaznaczoneJednostki.Add(jednostka);
				}
				else {
					if (!wlasciciel && jednostka.name.Substring(4, 1) == "P") {
						sojusznik = jednostka;
						wlasciciel = jednostka;
					}
				}
			}
		}
		if (ogranicz) {
			if (!niezbednaZdolnosc) {
				// The ability window is inserted as the first sibling below, so child 0 is the
				// window shown by the last selection.
				Destroy(canvas.GetChild(0).gameObject);
			}
			ogranicz = false;
		}
		if (sojusznik) {
			// Opens the chosen unit's ability window at a fixed spot on the static canvas and
			// records that unit as the current owner.
			Transform okno = ((GameObject)Instantiate(((Zdolnosc)sojusznik.GetComponent(typeof(Zdolnosc))).oknoZdolnosci, Vector3.zero, Quaternion.identity)).transform;
			Panel.wlasciciel = sojusznik;
			okno.SetParent(canvas);
			okno.SetAsFirstSibling();
			okno.localPosition = new Vector2(126, -301);
			okno.localScale = Vector3.one;
			niezbednaZdolnosc = false;
		}
		if (!reset) {
			if (wlasciciel) {
				zaznaczoneJednostki.Clear();
				zaznaczoneJednostki.Add(wlasciciel);
			}
		}
		return true;
	}

	/// <summary>
	/// Returns each unit's rank by distance to cel, counting the units that are strictly closer.
	/// Distances of 3, 1 and 2 give 2, 0 and 1. Equal distances share a rank.
	/// </summary>
	public int[] Lista(List<GameObject> lista, Vector2 cel) {
		int licz = lista.Count;
		float[] odstep = new float[licz];
		for (int i = 0; i < licz; i++) {
			odstep[i] = Vector2.Distance(lista[i].transform.position, cel);
		}
		int[] ile = new int[licz];
		for (int i = 0; i < licz; i++) {
			for (int j = 0; j < licz; j++) {
				if (i != j) {
					if (odstep[i] > odstep[j]) {
						ile[i]++;
					}
				}
			}
		}
		return ile;
	}

	/// <summary>
	/// The wait uses scaled time, so a pause lengthens the delay.
	/// </summary>
	public IEnumerator Odczekaj(Vector2 cel, GameObject jednostka, float czas) {
		yield return new WaitForSeconds(czas);
		siatka.Ustaw(cel, jednostka);
	}

	public void Czysc(GameObject zbedny) {
		// The break comes right after the removal, since continuing the foreach over a changed
		// list would throw.
		foreach (GameObject obiekt in jednostkiLista) {
			if (obiekt == zbedny) {
				jednostkiLista.Remove(obiekt);
				break;
			}
		}
	}

	/// <summary>
	/// Each message gets its own coroutine, so an older one can still expire while a newer one is
	/// shown.
	/// </summary>
	public void Komunikat(string tekst) {
		StartCoroutine(Wyswietl(tekst));
	}

	/// <summary>
	/// Shows the text for 2 seconds and then clears it, unless a newer message has taken its place.
	/// </summary>
	public IEnumerator Wyswietl(string tekst) {
		komunikat.text = tekst;
		yield return new WaitForSeconds(2);
		if (komunikat.text == tekst)
			komunikat.text = null;
	}
}
