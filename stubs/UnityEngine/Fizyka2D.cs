// A stand-in for the Unity engine: 2D physics kept plain - circle and box colliders in the xy
// plane, trigger messages each fixed step, point and zero-length ray queries. No collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		[SerializeField] Vector2 przesuniecie;
		public Vector2 offset { get => przesuniecie; set => przesuniecie = value; }

		internal Vector2 Srodek()
		{
			Vector3 s = transform.lossyScale, p = transform.position;
			return new Vector2(p.x + przesuniecie.x * s.x, p.y + przesuniecie.y * s.y);
		}

		internal Rigidbody2D Cialo()
		{
			for (Transform t = transform; t != null; t = t.rodzic)
				if (t.gameObject.GetComponent(typeof(Rigidbody2D)) is Rigidbody2D r) return r;
			return null;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		[SerializeField] float promien = 0.5f;
		public float radius { get => promien; set => promien = value; }
		internal float Promien() { Vector3 s = transform.lossyScale; return promien * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
	}

	public class BoxCollider2D : Collider2D
	{
		[SerializeField] Vector2 wymiary = new Vector2(1, 1);
		public Vector2 size { get => wymiary; set => wymiary = value; }
		internal Vector2 Polowa() { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(wymiary.x * s.x) / 2, Math.Abs(wymiary.y * s.y) / 2); }
	}

	public class Rigidbody2D : Component
	{
		/// <summary>Moves the object in x and y, keeping z.</summary>
		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform => collider == null ? null : collider.transform;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		static readonly bool[,] rozdzielone = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> pary = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			rozdzielone[layer1, layer2] = ignore;
			rozdzielone[layer2, layer1] = ignore;
		}

		internal static void Zeruj()
		{
			Array.Clear(rozdzielone);
			pary.Clear();
		}

		struct Ksztalt
		{
			public Collider2D k;
			public Rigidbody2D cialo;
			public Vector2 srodek, polowa;
			public float promien;
			public bool kolo;
		}

		static Ksztalt Opis(Collider2D k)
		{
			var s = new Ksztalt { k = k, srodek = k.Srodek() };
			if (k is CircleCollider2D c) { s.kolo = true; s.promien = c.Promien(); }
			else s.polowa = ((BoxCollider2D)k).Polowa();
			return s;
		}

		static bool Aktywny(Collider2D k) => !k.zniszczony && k.enabled && k.gameObject.activeInHierarchy;

		static bool Nachodza(in Ksztalt a, in Ksztalt b)
		{
			if (a.kolo && b.kolo)
			{
				float dx = a.srodek.x - b.srodek.x, dy = a.srodek.y - b.srodek.y, r = a.promien + b.promien;
				return dx * dx + dy * dy < r * r;
			}
			if (!a.kolo && !b.kolo)
				return Math.Abs(a.srodek.x - b.srodek.x) < a.polowa.x + b.polowa.x && Math.Abs(a.srodek.y - b.srodek.y) < a.polowa.y + b.polowa.y;
			Ksztalt kolo = a.kolo ? a : b, prostokat = a.kolo ? b : a;
			float x = Math.Clamp(kolo.srodek.x, prostokat.srodek.x - prostokat.polowa.x, prostokat.srodek.x + prostokat.polowa.x);
			float y = Math.Clamp(kolo.srodek.y, prostokat.srodek.y - prostokat.polowa.y, prostokat.srodek.y + prostokat.polowa.y);
			return (kolo.srodek.x - x) * (kolo.srodek.x - x) + (kolo.srodek.y - y) * (kolo.srodek.y - y) < kolo.promien * kolo.promien;
		}

		static bool Zawiera(in Ksztalt s, Vector2 p) => s.kolo
			? (p.x - s.srodek.x) * (p.x - s.srodek.x) + (p.y - s.srodek.y) * (p.y - s.srodek.y) <= s.promien * s.promien
			: Math.Abs(p.x - s.srodek.x) <= s.polowa.x && Math.Abs(p.y - s.srodek.y) <= s.polowa.y;

		/// <summary>One fixed step: Enter, Stay and Exit for the pairs of overlapping colliders.</summary>
		internal static void Krok()
		{
			var lista = new List<Ksztalt>();
			foreach (Collider2D k in PlayerLoop.kolidery)
				if (Aktywny(k)) { Ksztalt s = Opis(k); s.cialo = k.Cialo(); lista.Add(s); }
			var teraz = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < lista.Count; i++)
				for (int j = i + 1; j < lista.Count; j++)
				{
					Ksztalt a = lista[i], b = lista[j];
					if (rozdzielone[a.k.gameObject.layer, b.k.gameObject.layer]) continue;
					if (a.cialo == null && b.cialo == null || ReferenceEquals(a.cialo, b.cialo)) continue;
					// Every overlapping pair counts as a trigger contact in this stub, with no
					// isTrigger check. Unity sends trigger messages only when one of the two
					// colliders is a trigger, and otherwise collides them.
					if (Nachodza(a, b)) teraz.Add((a.k, b.k));
				}
			var stare = pary;
			pary = teraz;
			foreach (var (a, b) in teraz)
			{
				string wiadomosc = stare.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Wyslij(a, b, wiadomosc);
				Wyslij(b, a, wiadomosc);
			}
			foreach (var (a, b) in stare)
				if (!teraz.Contains((a, b))) { Wyslij(a, b, "OnTriggerExit2D"); Wyslij(b, a, "OnTriggerExit2D"); }
		}

		/// <summary>
		/// A destroyed or disabled collider leaves its pairs at once, while its name can still be read,
		/// as in Unity; a disabled one hears the exits too.
		/// </summary>
		internal static void Opusc(Collider2D k, bool wylaczony = false)
		{
			foreach (var (a, b) in new List<(Collider2D, Collider2D)>(pary))
				if (ReferenceEquals(a, k) || ReferenceEquals(b, k))
				{
					Collider2D inny = ReferenceEquals(a, k) ? b : a;
					pary.Remove((a, b));
					Wyslij(inny, k, "OnTriggerExit2D");
					if (wylaczony) Wyslij(k, inny, "OnTriggerExit2D");
				}
		}

		static void Wyslij(Collider2D do_, Collider2D inny, string wiadomosc)
		{
			if (!do_.gameObject.zniszczony && do_.gameObject.activeInHierarchy)
				PlayerLoop.WyslijObiektowi(do_.gameObject, wiadomosc, inny);
		}

		/// <summary>
		/// This stub searches all layers, unlike Unity, whose default mask, DefaultRaycastLayers,
		/// leaves out the Ignore Raycast layer.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point) => OverlapPoint(point, -1);

		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (Collider2D k in PlayerLoop.kolidery)
				if (Aktywny(k) && (layerMask & (1 << k.gameObject.layer)) != 0 && Zawiera(Opis(k), point)) return k;
			return null;
		}

		/// <summary>Only the zero-length ray the game casts: the collider under the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
			new RaycastHit2D { collider = OverlapPoint(origin, layerMask) };
	}
}
