/*
 * Keeps a grid of blocked cells for a 2D world and moves units across it. pola marks cells closed
 * to building and polaJednostki marks cells closed to units. Start sizes the grid and Tworz fills
 * both arrays from physics overlaps; later calls mark or clear cells. Ustaw turns a world target
 * into a free cell and starts Szukaj, a coroutine that steps one cell per frame toward that cell
 * and hands the turning points to the unit's ZnajdzCel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Siatka : MonoBehaviour
{
	public LayerMask maska;

	public float rozmiarPola;

	public Vector2 rozmiarSwiata;

	private Vector2 iloscPol;

	private bool[,] pola;

	private bool[,] polaJednostki;

	public virtual IEnumerator Start()
	{

		// Cell counts are world size over cell size, rounded, so a world of 100 by 60 with cells
		// of 2 gives 50 by 30.
		iloscPol.x = Mathf.RoundToInt(rozmiarSwiata.x / rozmiarPola);

		iloscPol.y = Mathf.RoundToInt(rozmiarSwiata.y / rozmiarPola);

		Tworz();

		yield break;
	}

	public virtual void Tworz()
	{

		pola = new bool[(int)iloscPol.x,(int)iloscPol.y];

		polaJednostki = new bool[(int)iloscPol.x,(int)iloscPol.y];

		for (int x = 0; x < iloscPol.x; x++)
		{

			for (int i = 0; i < iloscPol.y; i++)
			{

				// Each cell is probed at the point (x, i), and any collider on maska closes it to
				// both building and units.
				if (Physics2D.OverlapPoint(new Vector2(x,i),maska))
				{

					pola[x,i] = true;

					polaJednostki[x,i] = true;
				}
			}
		}
	}

	public virtual void Ponow(int x, int y, GameObject jednostka, Vector2 pozycja, Vector2 koniec, int w)
	{

		StartCoroutine(Szukaj(x,y,jednostka,pozycja,koniec,w++));
	}

	public virtual IEnumerator Szukaj(int x, int y, GameObject jednostka, Vector2 pozycja, Vector2 koniec, int w)
	{
        

		// The walk marks visited cells in its own copy, so the shared unit grid is left unchanged.
		bool[,] pole = new bool[(int)iloscPol.x,(int)iloscPol.y];

		for (int i = 0; i < iloscPol.x; i++)
		{

			for (int q = 0; q < iloscPol.y; q++)
			{

				pole[i,q] = polaJednostki[i,q];
			}
		}

		Vector2 sonda = pozycja;

		List<Vector2> cel = new List<Vector2>();

		AI ai = (AI)jednostka.GetComponent(typeof(AI));

		ai.ruch = false;

		bool spr = false;

		// The loop also ends when ai.ruch turns true elsewhere or when the unit is destroyed.
		while (ai && !ai.ruch)
		{

			int najmniejszyWynik = 10000;

			Vector2 najmniejszyIndeks = new Vector2();

			int wynik = 10000;

			Vector2 indeks = new Vector2();

			// Of the eight neighbours inside the world, the free one with the smallest Manhattan
			// distance to (x, y) is taken, with ties settled by a coin flip. najmniejszyIndeks
			// tracks the best neighbour while ignoring walls. From (2,2) toward (5,2), (3,2)
			// scores 2 and wins.
			for (int i = -1; i < 2; i++)
			{

				for (int q = -1; q < 2; q++)
				{

					if (i == 0 && q == 0) continue;

					// Neighbours outside the world are passed over.
					if ((sonda.x + i) >= rozmiarSwiata.x || (sonda.x + i) < 0 || (sonda.y + q) >= rozmiarSwiata.y || (sonda.y + q) < 0) continue;

					if (!pole[(int)(sonda.x + i),(int)(sonda.y + q)])
					{

						Vector2 roznica = new Vector2(Mathf.Abs(x - sonda.x - i),Mathf.Abs(y - sonda.y - q));

						float wartosc = roznica.x + roznica.y;

						if (wartosc < wynik || (wartosc == wynik && Random.value >= 0.5f))
						{

							if (najmniejszyWynik > wartosc)
							{

								najmniejszyWynik = (int)wartosc;

								najmniejszyIndeks = new Vector2(i,q);
							}

							wynik = (int)wartosc;

							indeks = new Vector2(i,q);
						}
					}
					else
					{

						Vector2 roznica = new Vector2(Mathf.Abs(x - sonda.x - i),Mathf.Abs(y - sonda.y - q));

						float wartosc = roznica.x + roznica.y;

						if (najmniejszyWynik > wartosc)
						{

							najmniejszyWynik = (int)wartosc;

							najmniejszyIndeks = new Vector2(i,q);
						}
					}
				}
			}

			// With no free neighbour, the search restarts from the start with a fresh grid copy,
			// up to ten tries counted by w. After that it gives up and keeps the cells found so
			// far.
			if (wynik == 10000)
			{

				if (++w < 10)
				{

					Ponow(x,y,jednostka,pozycja,koniec,w);

					yield break;
				}
				else
				{

					break;
				}
			}

			// Closing the cell being left keeps the walk from stepping back into it.
			pole[(int)sonda.x,(int)sonda.y] = true;

			sonda += indeks;

			if (sonda == new Vector2(x,y))
			{

				break;
			}

			// A step that differs from the wall-free best direction records the new cell as a
			// waypoint, so only turning points reach the path.
			if (indeks != najmniejszyIndeks) spr = true;

			if (spr)
			{

				spr = false;

				cel.Add(sonda);
			}

			yield return new WaitForEndOfFrame();
		}

		// The exact world target closes the path.
		cel.Add(koniec);

		Vector2[] tablica = cel.ToArray();

		ai.znajdzCel.Sciezka(tablica,tablica.Length);
	}

	public virtual void Ustaw(Vector2 cel, GameObject jednostka)
	{

		// Units on layer 11 skip the grid and go straight to the target.
		if (jednostka.layer == 11)
		{

			((ZnajdzCel)jednostka.transform.Find("ZnajdzCel").GetComponent(typeof(ZnajdzCel))).Sciezka(new Vector2[] {cel},1);
		}
		else
		{

			// koniec stays in world units while cel becomes a cell index.
			Vector2 koniec = cel;

			cel.x = Mathf.Round(cel.x / rozmiarPola);

			cel.y = Mathf.Round(cel.y / rozmiarPola);

			Vector2 pozycja = new Vector2(Mathf.Round(jednostka.transform.position.x),Mathf.Round(jednostka.transform.position.y));

			// kierunekCelu is the one-step direction from the unit toward the target, with each
			// axis clamped to -1..1.
			Vector2 kierunekCelu = new Vector2(Mathf.Clamp(cel.x - pozycja.x,-1,1),Mathf.Clamp(cel.y - pozycja.y,-1,1));

			if (kierunekCelu != Vector2.zero)
			{

				// A target off the grid orders no move.
				if (cel.x < 0 || cel.x >= iloscPol.x || cel.y < 0 || cel.y >= iloscPol.y) return;

				// A blocked target is backed off toward the unit until a free cell is found. With
				// cells of 1, a unit at (0,0), target (4,0) blocked and (3,0) free, koniec goes to
				// 4.5 and then 3.5.
				if (polaJednostki[(int)cel.x,(int)cel.y]) koniec += new Vector2(kierunekCelu.x * 0.5f,kierunekCelu.y * 0.5f);

				while (polaJednostki[(int)cel.x,(int)cel.y])
				{

					cel -= kierunekCelu;

					koniec -= kierunekCelu;

					if (cel.x < 0 || cel.x >= iloscPol.x || cel.y < 0 || cel.y >= iloscPol.y) return;
				}
				

				if (cel != pozycja) StartCoroutine(Szukaj((int)cel.x,(int)cel.y,jednostka,pozycja,koniec,0));
			}
		}
	}

	/// <summary>
	/// Sets both grids over a rozmiar by rozmiar square, skipping cells off the grid. Sizes above 1
	/// start one cell left and below, so (5.2, 7.6) with size 3 covers x 4..6 and y 7..9.
	/// </summary>
	public virtual void ZmianaPol(Vector2 pozycja, int rozmiar, bool wynik)
	{

		int odleglosc = 0;

		if (rozmiar > 1) odleglosc = 1;

		pozycja.x = Mathf.Round(pozycja.x - odleglosc);

		pozycja.y = Mathf.Round(pozycja.y - odleglosc);

		for (int x = 0; x < rozmiar; x++)
		{

			if ((pozycja.x + x) < 0 || (pozycja.x + x) >= iloscPol.x) continue;

			for (int i = 0; i < rozmiar; i++)
			{

				if ((pozycja.y + i) < 0 || (pozycja.y + i) >= iloscPol.y) continue;

				pola[(int)(pozycja.x + x),(int)(pozycja.y + i)] = wynik;

				polaJednostki[(int)(pozycja.x + x),(int)(pozycja.y + i)] = wynik;
			}
		}
	}

	/// <summary>
	/// Closes a diamond of cells to building only. The half-height grows by one per column up to xp
	/// and then shrinks, so zasieg 2 at (10,10) covers columns 8 to 11 with heights 1, 3, 5 and 3.
	/// </summary>
	public virtual void OgraniczBudowe(Vector2 pozycja, int zasieg)
	{

		int xp = Mathf.RoundToInt(pozycja.x);

		int yp = Mathf.RoundToInt(pozycja.y);

		int w = 0;

		for (int x = (xp - zasieg); x < (xp + zasieg); x++)
		{

			if (x >= 0 && x < iloscPol.x)
			{
				
				for (int i = -w; i <= w; i++)
				{

					if ((i+yp) >= 0 && (i+yp) < iloscPol.y && !pola[x,i+yp]) pola[x,i+yp] = true;
				}
			}

			if (x < xp) w++;

			else w--;
		}
	}

	/// <summary>
	/// Uses the same footprint as ZmianaPol and fails if any cell is off the grid or closed to
	/// building.
	/// </summary>
	public virtual bool Spr(Vector2 pozycja, int rozmiar)
	{

		int odleglosc = 0;

		if (rozmiar > 1) odleglosc = 1;

		pozycja.x = Mathf.Round(pozycja.x - odleglosc);

		pozycja.y = Mathf.Round(pozycja.y - odleglosc);

		for (int x = 0; x < rozmiar; x++)
		{

			if ((pozycja.x + x) < 0 || (pozycja.x + x) >= iloscPol.x) return false;

			for (int i = 0; i < rozmiar; i++)
			{

				if ((pozycja.y + i) < 0 || (pozycja.y + i) >= iloscPol.y || pola[(int)(pozycja.x + x),(int)(pozycja.y + i)]) return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Changes only the unit grid and leaves building checks alone; positions off the grid are
	/// ignored.
	/// </summary>
	public virtual void OznaczPole(Vector2 pozycja, bool wynik)
	{

		pozycja.x = Mathf.Round(pozycja.x);

		pozycja.y = Mathf.Round(pozycja.y);

		if (pozycja.x >= 0 && pozycja.x < iloscPol.x && pozycja.y >= 0 && pozycja.y < iloscPol.y) polaJednostki[(int)pozycja.x,(int)pozycja.y] = wynik;
	}

	/// <summary>
	/// The rounded position must fall inside the grid.
	/// </summary>
	public virtual bool KonkretnaPozycja(Vector2 pozycja)
	{

		return pola[(int)Mathf.Round(pozycja.x),(int)Mathf.Round(pozycja.y)];
	}
}
