/*
 * Runs a grid map editor on the camera. Start hides the game canvases, switches to an orthographic
 * view and fills a rozmiarMapy grid with tiles kept in pola. Each frame, Update snaps the mouse to
 * a cell and moves a brush of preview copies there; the brush is the children of rodzic, built by
 * Tworz. A left click hands those children to the map, either replacing tiles or adding objects,
 * and then rebuilds the brush. Right click removes objects under the brush, and Skrot maps keys to
 * the object, size and rotation. Lustro, LustroObiekty and LustroUsun repeat each edit at mirrored
 * cells according to lustro.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class EdytorMap : MonoBehaviour
{
	public string nazwaMapy;

	/// <summary>
	/// Map width and height in cells; cell (x, y) sits at world position (x, y), and every bounds
	/// check and mirror formula uses these values.
	/// </summary>
	public Vector2 rozmiarMapy;

	/// <summary>
	/// Brush size: Tworz makes a square this many cells wide, or a diamond when gwiazda is set.
	/// </summary>
	public int rozmiarPola;

	public int wybranyObiekt;

	public GameObject[] obiekty;

	public bool gwiazda;

	/// <summary>
	/// Symmetry mode: 1 mirrors across the vertical centre line, 2 or more adds the horizontal and
	/// point mirrors, -1 gives only the point mirror.
	/// </summary>
	public int lustro;

	public GameObject poleBudowa;

	/// <summary>
	/// Number of brush elements under rodzic; Dodawanie and Usun loop this many times.
	/// </summary>
	private int liczba;

	private GameObject mapa;

	private GameObject mapaObiekty;

	private GameObject mapaPola;

	private Vector2 pozycjaMyszki;

	private GameObject rodzic;

	/// <summary>
	/// The tile held in each cell, replaced whenever a tile is painted or mirrored onto it.
	/// </summary>
	private GameObject[,] pola;

	public UnityEngine.UI.Image poleZaznaczenia;

	/// <summary>
	/// Object index and size as last seen by Dodawanie, used to spot a change and rebuild the
	/// brush.
	/// </summary>
	private int staryObiekt;

	private int staryRozmiar;

	/// <summary>
	/// Accumulated brush rotation in degrees, kept across rebuilds.
	/// </summary>
	private int z;

	public virtual void Start()
	{
		GetComponent<Camera>().useOcclusionCulling = false;
		GameObject.Find("Canvas").SetActive(false);
		GameObject.Find("CanvasSwiat").SetActive(false);
		GameObject.Find("CanvasSkalowanie").SetActive(false);
		GameObject.Find("CanvasSkalowanieStatic").SetActive(false);
		transform.rotation = Quaternion.identity;
		// Ten units in front of the z = 0 map plane, which the depth used in PozycjaMyszki relies
		// on.
		transform.position = new Vector3(
			transform.position.x,
			transform.position.y,
			-10
		);
		Camera.main.orthographic = true;
		mapa = new GameObject();
		mapa.name = "Mapa";
		mapaObiekty = new GameObject();
		mapaObiekty.name = "Obiekty";
		mapaObiekty.transform.parent = mapa.transform;
		mapaPola = new GameObject();
		mapaPola.name = "Pola";
		mapaPola.transform.parent = mapa.transform;
		rodzic = new GameObject();
		rodzic.name = "Rodzic";
		pola = new GameObject[(int)rozmiarMapy.x, (int)rozmiarMapy.y];
		for (int a = 0; a < rozmiarMapy.x; a++)
		{
			for (int i = 0; i < rozmiarMapy.y; i++)
			{
				pola[a, i] = (GameObject)Instantiate(
					poleBudowa,
					new Vector2(a, i),
					Quaternion.identity
				);
				pola[a, i].transform.parent = mapaPola.transform;
			}
		}
		PozycjaMyszki();
		staryObiekt = wybranyObiekt;
		staryRozmiar = rozmiarPola;
		if (rozmiarPola >= 0)
			Tworz();
	}

	public virtual void PozycjaMyszki()
	{
		// Depth 10 lands the point on the map plane; rounding snaps it to the nearest cell, e.g.
		// (3.6, 2.4) becomes (4, 2).
		Vector3 punkt = Camera.main.ScreenToWorldPoint(
			new Vector3(
				Input.mousePosition.x,
				Input.mousePosition.y,
				10
			)
		);
		pozycjaMyszki = new Vector2(
			Mathf.Round(punkt.x),
			Mathf.Round(punkt.y)
		);
	}

	public virtual void Update()
	{
		PozycjaMyszki();
		Dodawanie();
		// Scrolling up shrinks the view by half the scroll amount only while the size is above 1;
		// scrolling down always works. Size 1.5 and one notch up gives 1.0, after which zooming in
		// stops.
		if (Camera.main.orthographicSize > 1 || !(Input.mouseScrollDelta.y >= 0))
			Camera.main.orthographicSize -= Input.mouseScrollDelta.y / 2;
		if (Input.GetMouseButton(1))
			Usun();
		if (Input.GetKeyDown(KeyCode.S))
			Zapisz();
		Skrot();
		// Pan speed scales with zoom: at size 20 a full axis input moves 0.5 units per frame.
		float predkosc = Camera.main.orthographicSize / 40;
		transform.position = new Vector3(
			transform.position.x + Input.GetAxis("Horizontal") * predkosc,
			transform.position.y,
			transform.position.z
		);
		transform.position = new Vector3(
			transform.position.x,
			transform.position.y + Input.GetAxis("Vertical") * predkosc,
			transform.position.z
		);
	}

	public virtual void Zapisz()
	{
		Profiler.maxNumberOfSamplesPerFrame = -1;
	}

	public virtual void Dodawanie()
	{
		if (liczba > 0)
		{
			rodzic.transform.position = pozycjaMyszki;
			if (Input.GetMouseButton(0))
			{
				Transform pedzel = rodzic.transform;
				// The brush holds copies of one prefab, so the first child's tag decides whether
				// it is tiles or objects.
				if (pedzel.GetChild(0).tag == "Neutralne")
				{
					// Each pass takes child 0 because the element is reparented or unparented
					// before the next pass, shifting the next one to index 0.
					for (int i = 0; i < liczba; i++)
					{
						Transform element = pedzel.GetChild(0).gameObject.transform;
						Vector2 pozycja = new Vector2(element.position.x, element.position.y);
						if (pozycja.x < 0 || pozycja.x >= rozmiarMapy.x || pozycja.y < 0 || pozycja.y >= rozmiarMapy.y)
						{
							// Destroy is deferred, so without unparenting GetChild(0) would return
							// the same element again.
							element.parent = null;
							Destroy(element.gameObject);
							continue;
						}
						// The cell's old tile is replaced by the brush element, which drops from z
						// -0.01 to the map plane.
						Destroy(pola[(int)pozycja.x, (int)pozycja.y].gameObject);
						element.position = new Vector3(
							element.position.x,
							element.position.y,
							0
						);
						element.parent = mapaPola.transform;
						element.name = "Pole";
						pola[(int)pozycja.x, (int)pozycja.y] = element.gameObject;
						Lustro(element.gameObject, pozycja);
					}
				}
				else
				{
					for (int j = 0; j < liczba; j++)
					{
						Transform element = pedzel.GetChild(0).gameObject.transform;
						Vector2 pozycja = new Vector2(element.position.x, element.position.y);
						// Objects are placed only on cells inside the map where no collider is
						// found; brush objects have their colliders off, so the element does not
						// find itself.
						if (!Physics2D.OverlapPoint(element.position) && !(pozycja.x < 0) && !(pozycja.x >= rozmiarMapy.x) && !(pozycja.y < 0) && !(pozycja.y >= rozmiarMapy.y))
						{
							element.parent = mapaObiekty.transform;
							// Prefabs whose name starts with "0" get a random suffix from -1000 to
							// 999.
							if (element.name.Substring(0, 1) == "0")
								element.name += UnityEngine.Random.Range(-1000, 1000);
							if (element.GetComponent<BoxCollider2D>())
								element.GetComponent<BoxCollider2D>().enabled = true;
							LustroObiekty(element.gameObject);
							continue;
						}
						element.parent = null;
						Destroy(element.gameObject);
					}
				}
				Tworz();
			}
		}
		// Also with no brush (size 0), so that a larger size builds it again.
		if (staryObiekt != wybranyObiekt || staryRozmiar != rozmiarPola)
		{
			staryObiekt = wybranyObiekt;
			staryRozmiar = rozmiarPola;
			Tworz();
		}
	}

	public virtual void Tworz()
	{
		Destroy(rodzic);
		rodzic = new GameObject();
		rodzic.name = "Rodzic";
		liczba = 0;
		int a = 0;
		// a adds the cell an odd size needs: q runs from -i to i + a - 1, so size 3 gives -1..1
		// and size 4 gives -2..1, one cell off centre. Zero or negative sizes give no cells.
		if (rozmiarPola % 2 == 1)
		{
			a = 1;
		}
		int i = rozmiarPola / 2;
		int w = 0;
		GameObject element = null;
		if (!gwiazda)
		{
			for (int q = -i; q < i + a; q++)
			{
				for (w = -i; w < i + a; w++)
				{
					element = (GameObject)
						Instantiate(obiekty[wybranyObiekt], Vector2.zero, Quaternion.identity);
					element.transform.parent = rodzic.transform;
					element.transform.localPosition = new Vector3(q, w, -0.01f);
					element.transform.rotation = obiekty[wybranyObiekt].transform.rotation;
					// Object previews lose their colliders so OverlapPoint does not find them when
					// placing or removing; tiles keep theirs.
					if (element.GetComponent<BoxCollider2D>() && element.tag != "Neutralne")
						element.GetComponent<BoxCollider2D>().enabled = false;
					liczba++;
				}
			}
		}
		else
		{
			// Diamond: column q holds 2w + 1 cells, w growing up to column 0 and then shrinking.
			// Size 4 (i = 2) gives columns of 1, 3, 5, 3, 1; for odd sizes the extra column has w
			// = -1 and stays empty, so size 3 gives 1, 3, 1, and size 0 still gives one cell.
			for (int q = -i; q <= i + a; q++)
			{
				for (int y = -w; y <= w; y++)
				{
					element = (GameObject)
						Instantiate(obiekty[wybranyObiekt], Vector2.zero, Quaternion.identity);
					element.transform.parent = rodzic.transform;
					element.transform.localPosition = new Vector3(q, y, -0.01f);
					element.transform.rotation = obiekty[wybranyObiekt].transform.rotation;
					if (element.GetComponent<BoxCollider2D>() && element.tag != "Neutralne")
						element.GetComponent<BoxCollider2D>().enabled = false;
					liczba++;
				}
				if (q < 0)
					w++;
				else
					w--;
			}
		}
		// Only prefabs whose name starts with neither "0" nor "1" take the stored rotation z.
		if (element != null && element.name.Substring(0, 1) != "0" && element.name.Substring(0, 1) != "1")
			Obrot(0);
	}

	public virtual void Lustro(GameObject dziecko, Vector2 poz)
	{
		GameObject kopia;
		// Horizontal mirror: on a map 20 wide, column 3 maps to 16. The tile there is destroyed
		// and the copy takes its slot, even when the cell mirrors onto itself.
		if (lustro >= 1)
		{
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(rozmiarMapy.x - poz.x - 1, poz.y),
					dziecko.transform.rotation
				);
			Destroy(pola[(int)(rozmiarMapy.x - poz.x - 1), (int)poz.y].gameObject);
			kopia.transform.parent = mapaPola.transform;
			pola[(int)(rozmiarMapy.x - poz.x - 1), (int)poz.y] = kopia;
			// Tiles with children are turned to match the mirror: +90 here, -90 for the vertical
			// mirror, -180 for the point mirror.
			if (dziecko.transform.childCount > 0)
			{
				kopia.transform.eulerAngles = new Vector3(
					kopia.transform.eulerAngles.x,
					kopia.transform.eulerAngles.y,
					kopia.transform.eulerAngles.z + 90
				);
			}
		}
		if (lustro >= 2)
		{
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(poz.x, rozmiarMapy.y - poz.y - 1),
					dziecko.transform.rotation
				);
			Destroy(pola[(int)poz.x, (int)(rozmiarMapy.y - poz.y - 1)].gameObject);
			kopia.transform.parent = mapaPola.transform;
			pola[(int)poz.x, (int)(rozmiarMapy.y - poz.y - 1)] = kopia;
			if (dziecko.transform.childCount > 0)
			{
				kopia.transform.eulerAngles = new Vector3(
					kopia.transform.eulerAngles.x,
					kopia.transform.eulerAngles.y,
					kopia.transform.eulerAngles.z - 90
				);
			}
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(rozmiarMapy.x - poz.x - 1, rozmiarMapy.y - poz.y - 1),
					dziecko.transform.rotation
				);
			Destroy(
				pola[(int)(rozmiarMapy.x - poz.x - 1), (int)(rozmiarMapy.y - poz.y - 1)].gameObject
			);
			kopia.transform.parent = mapaPola.transform;
			pola[(int)(rozmiarMapy.x - poz.x - 1), (int)(rozmiarMapy.y - poz.y - 1)] = kopia;
			if (dziecko.transform.childCount > 0)
			{
				kopia.transform.eulerAngles = new Vector3(
					kopia.transform.eulerAngles.x,
					kopia.transform.eulerAngles.y,
					kopia.transform.eulerAngles.z - 180
				);
			}
		}
		if (lustro == -1)
		{
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(rozmiarMapy.x - poz.x - 1, rozmiarMapy.y - poz.y - 1),
					dziecko.transform.rotation
				);
			Destroy(
				pola[(int)(rozmiarMapy.x - poz.x - 1), (int)(rozmiarMapy.y - poz.y - 1)].gameObject
			);
			kopia.transform.parent = mapaPola.transform;
			pola[(int)(rozmiarMapy.x - poz.x - 1), (int)(rozmiarMapy.y - poz.y - 1)] = kopia;
			if (dziecko.transform.childCount > 0)
			{
				kopia.transform.eulerAngles = new Vector3(
					kopia.transform.eulerAngles.x,
					kopia.transform.eulerAngles.y,
					kopia.transform.eulerAngles.z - 180
				);
			}
		}
	}

	public virtual void LustroObiekty(GameObject dziecko)
	{
		Vector3 pozycja = dziecko.transform.position;
		GameObject kopia;
		// Objects are copied only onto free cells, so anything already at a mirror cell is kept.
		if (lustro >= 1 && !Physics2D.OverlapPoint(new Vector2(rozmiarMapy.x - pozycja.x - 1, pozycja.y)))
		{
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(rozmiarMapy.x - pozycja.x - 1, pozycja.y),
					dziecko.transform.rotation
				);
			kopia.transform.parent = mapaObiekty.transform;
		}
		if (lustro >= 2)
		{
			if (
				!Physics2D.OverlapPoint(
					new Vector2(rozmiarMapy.x - pozycja.x - 1, rozmiarMapy.y - pozycja.y - 1)
				)
			)
			{
				kopia = (GameObject)
					Instantiate(
						dziecko,
						new Vector2(rozmiarMapy.x - pozycja.x - 1, rozmiarMapy.y - pozycja.y - 1),
						dziecko.transform.rotation
					);
				kopia.transform.parent = mapaObiekty.transform;
			}
			if (!Physics2D.OverlapPoint(new Vector2(pozycja.x, rozmiarMapy.y - pozycja.y - 1)))
			{
				kopia = (GameObject)
					Instantiate(
						dziecko,
						new Vector2(pozycja.x, rozmiarMapy.y - pozycja.y - 1),
						dziecko.transform.rotation
					);
				kopia.transform.parent = mapaObiekty.transform;
			}
		}
		if (
			lustro == -1
			&& !Physics2D.OverlapPoint(
				new Vector2(rozmiarMapy.x - pozycja.x - 1, rozmiarMapy.y - pozycja.y - 1)
			)
		)
		{
			kopia = (GameObject)
				Instantiate(
					dziecko,
					new Vector2(rozmiarMapy.x - pozycja.x - 1, rozmiarMapy.y - pozycja.y - 1),
					dziecko.transform.rotation
				);
			kopia.transform.parent = mapaObiekty.transform;
		}
	}

	public virtual void Skrot()
	{
		if (Input.GetKeyDown(KeyCode.Alpha0))
			wybranyObiekt = 0;
		if (Input.GetKeyDown(KeyCode.Alpha1))
			wybranyObiekt = 1;
		if (Input.GetKeyDown(KeyCode.Alpha2))
			wybranyObiekt = 2;
		if (Input.GetKeyDown(KeyCode.Alpha3))
			wybranyObiekt = 3;
		if (Input.GetKeyDown(KeyCode.Alpha4))
			wybranyObiekt = 4;
		if (Input.GetKeyDown(KeyCode.Alpha5))
			wybranyObiekt = 5;
		if (Input.GetKeyDown(KeyCode.Alpha6))
			wybranyObiekt = 6;
		if (Input.GetKeyDown(KeyCode.Alpha7))
			wybranyObiekt = 7;
		if (Input.GetKeyDown(KeyCode.Alpha8))
			wybranyObiekt = 8;
		if (Input.GetKeyDown(KeyCode.Alpha9))
			wybranyObiekt = 9;
		// A key past the last object keeps the one chosen.
		if (wybranyObiekt >= obiekty.Length)
			wybranyObiekt = staryObiekt;
		// Size changes have no limit; the change check in Dodawanie rebuilds the brush on the next
		// frame.
		if (Input.GetKeyDown(KeyCode.KeypadPlus))
			rozmiarPola++;
		if (Input.GetKeyDown(KeyCode.KeypadMinus))
			rozmiarPola--;
		if (Input.GetKeyDown(KeyCode.Keypad2) && wybranyObiekt < obiekty.Length - 1)
			wybranyObiekt++;
		if (Input.GetKeyDown(KeyCode.Keypad1) && wybranyObiekt > 0)
			wybranyObiekt--;
		if (Input.GetKeyDown(KeyCode.Keypad4))
			Obrot(-90);
		if (Input.GetKeyDown(KeyCode.Keypad5))
			Obrot(90);
		if (Input.GetKeyDown(KeyCode.Keypad7))
			Obrot(-45);
		if (Input.GetKeyDown(KeyCode.Keypad8))
			Obrot(45);
	}

	public virtual void Obrot(int wartosc)
	{
		// The angle is absolute: each child is set to the running total, so two Keypad 5 presses
		// leave every element at 180 degrees.
		z += wartosc;
		for (int i = 0; i < rodzic.transform.childCount; i++)
		{
			rodzic.transform.GetChild(i).eulerAngles = new Vector3(
				rodzic.transform.GetChild(i).eulerAngles.x,
				rodzic.transform.GetChild(i).eulerAngles.y,
				z
			);
		}
	}

	public virtual void Usun()
	{
		for (int i = 0; i < liczba; i++)
		{
			if (
				!Physics2D.OverlapPoint(rodzic.transform.GetChild(i).position)
			)
				continue;
			GameObject obiekt = Physics2D.OverlapPoint(rodzic.transform.GetChild(i).position)
				.gameObject;
			// Tiles are never removed, only objects and their mirror copies.
			if (obiekt.tag != "Neutralne")
			{
				Destroy(obiekt);
				LustroUsun(rodzic.transform.GetChild(i).position);
			}
		}
	}

	public virtual void LustroUsun(Vector2 poz)
	{
		// The same cells LustroObiekty fills, so removing an object also removes its copies.
		if (lustro >= 1)
			UsunObiekt(new Vector2(rozmiarMapy.x - poz.x - 1, poz.y));
		if (lustro >= 2)
		{
			UsunObiekt(new Vector2(rozmiarMapy.x - poz.x - 1, rozmiarMapy.y - poz.y - 1));
			UsunObiekt(new Vector2(poz.x, rozmiarMapy.y - poz.y - 1));
		}
		if (lustro == -1)
			UsunObiekt(new Vector2(rozmiarMapy.x - poz.x - 1, rozmiarMapy.y - poz.y - 1));
	}

	/// <summary>
	/// As Usun: a mirror cell with nothing on it, or only a tile, is left as it is.
	/// </summary>
	private void UsunObiekt(Vector2 poz)
	{
		Collider2D obiekt = Physics2D.OverlapPoint(poz);
		if (obiekt && obiekt.tag != "Neutralne")
			Destroy(obiekt.gameObject);
	}
}
