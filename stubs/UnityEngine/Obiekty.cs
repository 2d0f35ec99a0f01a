// A stand-in for the Unity engine: objects, components, transforms and Instantiate/Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	/// <summary>
	/// The bounds are dropped here, while Unity's RangeAttribute keeps them in its min and max
	/// fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class Object
	{
		internal bool zniszczony;
		string nazwa = "";

		/// <summary>As in Unity, a destroyed object's name can no longer be read.</summary>
		public string name { get => zniszczony ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.") : PobierzNazwe(); set => UstawNazwe(value); }
		internal virtual string PobierzNazwe() => nazwa;
		internal virtual void UstawNazwe(string value) { nazwa = value; }

		static bool Brak(Object o) => ReferenceEquals(o, null) || o.zniszczony;
		public static implicit operator bool(Object o) => !Brak(o);
		public static bool operator ==(Object a, Object b)
		{
			bool an = Brak(a), bn = Brak(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		/// <summary>
		/// Gives just the name, unlike Unity, which appends the type in brackets, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => zniszczony ? "null" : name;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!Brak(obj)) PlayerLoop.DoZniszczenia(obj);
		}

		/// <summary>
		/// Only a GameObject can be cloned here, and passing a component throws
		/// InvalidCastException, whereas Unity clones a component together with its GameObject.
		/// </summary>
		public static Object Instantiate(Object original) =>
			Klonowanie.Klonuj((GameObject)original, null, null);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
			Klonowanie.Klonuj((GameObject)original, position, rotation);
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> komponenty = new List<Component>();
		bool aktywny = true;
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool ui = Array.Exists(components, t => t == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(t));
			Dodaj(ui ? new RectTransform() : new Transform());
			PlayerLoop.Zarejestruj(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			Dodaj(rect ? new RectTransform() : new Transform());
		}

		internal void Dodaj(Component c)
		{
			c.obiekt = this;
			komponenty.Add(c);
		}

		public Transform transform => (Transform)komponenty[0];
		public GameObject gameObject => this;
		public bool activeSelf => aktywny;
		public bool activeInHierarchy => aktywny && (transform.rodzic == null || transform.rodzic.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (zniszczony) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
			if (aktywny == value) return;
			bool wczesniej = activeInHierarchy;
			aktywny = value;
			if (wczesniej && !activeInHierarchy) PlayerLoop.Dezaktywowano(this);
		}

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType);
			Dodaj(c);
			PlayerLoop.Zarejestruj(c);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (Component c in komponenty)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		/// <summary>"A/B" finds an active B whose parent is named A.</summary>
		public static GameObject Find(string name)
		{
			string[] czesci = name.Split('/');
			foreach (GameObject g in PlayerLoop.obiekty)
			{
				if (g.zniszczony || g.name != czesci[czesci.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				int i = czesci.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.rodzic;
					if (t == null || t.name != czesci[i]) break;
				}
				if (i < 0) return g;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag just finds nothing here, while Unity throws a UnityException when the
		/// tag is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in PlayerLoop.obiekty)
				if (!g.zniszczony && g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var wynik = new List<GameObject>();
			foreach (GameObject g in PlayerLoop.obiekty)
				if (!g.zniszczony && g.tag == tag && g.activeInHierarchy) wynik.Add(g);
			return wynik.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject obiekt;
		public GameObject gameObject => obiekt;
		public Transform transform => obiekt.transform;
		public string tag { get => obiekt.tag; set => obiekt.tag = value; }
		internal override string PobierzNazwe() => obiekt.name;
		internal override void UstawNazwe(string value) { obiekt.name = value; }
		public Component GetComponent(Type type) => obiekt.GetComponent(type);
		public T GetComponent<T>() => obiekt.GetComponent<T>();

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; t != null; t = t.rodzic)
			{
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] bool wlaczony = true;
		/// <summary>A collider that is disabled leaves its pairs at once, as in Unity.</summary>
		public bool enabled
		{
			get => wlaczony;
			set { if (wlaczony && !value && this is Collider2D k) Physics2D.Opusc(k, true); wlaczony = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool wystartowal;
		internal readonly List<Coroutine> procedury = new List<Coroutine>();

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.Uruchom(this, routine);

		/// <summary>Runs this behaviour's method of that name as a routine, which StopCoroutine(string) can stop.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			// A name with no such method throws NullReferenceException at Invoke here, whereas
			// Unity logs that the coroutine could not be started.
			MethodInfo metoda = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Coroutine c = StartCoroutine((IEnumerator)metoda.Invoke(this, new[] { value }));
			c.nazwa = methodName;
			return c;
		}

		/// <summary>As in Unity, stops only the routines that StartCoroutine(string) started.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in procedury)
				if (c.nazwa == methodName) c.koniec = true;
		}
	}

	public class Transform : Component
	{
		internal Transform rodzic;
		internal readonly List<Transform> dzieci = new List<Transform>();
		[SerializeField] internal Vector3 lokalnaPozycja;
		[SerializeField] internal Quaternion lokalnyObrot = Quaternion.identity;
		[SerializeField] internal Vector3 lokalnaSkala = Vector3.one;

		public Vector3 localPosition { get => lokalnaPozycja; set => lokalnaPozycja = value; }
		public Quaternion localRotation { get => lokalnyObrot; set => lokalnyObrot = value; }
		public Vector3 localScale { get => lokalnaSkala; set => lokalnaSkala = value; }

		public Vector3 position
		{
			get { Vector3 p = lokalnaPozycja; for (Transform t = rodzic; t != null; t = t.rodzic) p = t.lokalnyObrot * Vector3.Scale(t.lokalnaSkala, p) + t.lokalnaPozycja; return p; }
			set { lokalnaPozycja = rodzic == null ? value : rodzic.DoLokalnego(value); }
		}

		Vector3 DoLokalnego(Vector3 p)
		{
			if (rodzic != null) p = rodzic.DoLokalnego(p);
			Vector3 q = Quaternion.Inverse(lokalnyObrot) * (p - lokalnaPozycja);
			return new Vector3(Dziel(q.x, lokalnaSkala.x), Dziel(q.y, lokalnaSkala.y), Dziel(q.z, lokalnaSkala.z));
		}

		static float Dziel(float a, float b) => b == 0 ? 0 : a / b;

		public Quaternion rotation
		{
			get => rodzic == null ? lokalnyObrot : rodzic.rotation * lokalnyObrot;
			set => lokalnyObrot = rodzic == null ? value : Quaternion.Inverse(rodzic.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => rodzic == null ? lokalnaSkala : Vector3.Scale(rodzic.lossyScale, lokalnaSkala);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Transform parent { get => rodzic; set => SetParent(value); }

		/// <summary>Keeps the world position, rotation and scale.</summary>
		public void SetParent(Transform p)
		{
			Vector3 pozycja = position, skala = lossyScale;
			Quaternion obrot = rotation;
			rodzic?.dzieci.Remove(this);
			rodzic = p;
			p?.dzieci.Add(this);
			position = pozycja;
			rotation = obrot;
			Vector3 s = p == null ? Vector3.one : p.lossyScale;
			lokalnaSkala = new Vector3(Dziel(skala.x, s.x), Dziel(skala.y, s.y), Dziel(skala.z, s.z));
		}

		public Transform root { get { Transform t = this; while (t.rodzic != null) t = t.rodzic; return t; } }
		public int childCount => dzieci.Count;
		public Transform GetChild(int index) => dzieci[index];
		public void SetAsFirstSibling() { if (rodzic != null) { rodzic.dzieci.Remove(this); rodzic.dzieci.Insert(0, this); } }

		/// <summary>A path of child names; inactive children are found too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string czesc in path.Split('/'))
			{
				Transform znaleziony = null;
				foreach (Transform d in t.dzieci)
					if (!d.zniszczony && d.name == czesc) { znaleziony = d; break; }
				if (znaleziony == null) return null;
				t = znaleziony;
			}
			return t;
		}

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class RectTransform : Transform
	{
		[SerializeField] Vector2 rozmiar;
		public Vector2 sizeDelta { get => rozmiar; set => rozmiar = value; }
	}

	/// <summary>Instantiate's cloning of a GameObject with its children and components.</summary>
	static class Klonowanie
	{
		internal static GameObject Klonuj(GameObject oryginal, Vector3? pozycja, Quaternion? obrot)
		{
			var mapa = new Dictionary<Object, Object>();
			var pary = new List<(Component, Component)>();
			GameObject kopia = Kopiuj(oryginal, mapa, pary);
			kopia.name = oryginal.name + "(Clone)";
			kopia.transform.lokalnaPozycja = pozycja ?? oryginal.transform.position;
			kopia.transform.lokalnyObrot = obrot ?? oryginal.transform.rotation;
			foreach (var (z, na) in pary) KopiujPola(z, na, mapa);
			foreach (var (z, na) in pary) PlayerLoop.Zarejestruj(na);
			return kopia;
		}

		static GameObject Kopiuj(GameObject o, Dictionary<Object, Object> mapa, List<(Component, Component)> pary)
		{
			var g = new GameObject(o.name, o.transform is RectTransform) { tag = o.tag, layer = o.layer, isStatic = o.isStatic };
			PlayerLoop.Zarejestruj(g);
			g.SetActive(o.activeSelf);
			mapa[o] = g;
			Transform t = g.transform, ot = o.transform;
			t.lokalnaPozycja = ot.lokalnaPozycja;
			t.lokalnyObrot = ot.lokalnyObrot;
			t.lokalnaSkala = ot.lokalnaSkala;
			if (ot is RectTransform r) ((RectTransform)t).sizeDelta = r.sizeDelta;
			mapa[ot] = t;
			for (int i = 1; i < o.komponenty.Count; i++)
			{
				Component z = o.komponenty[i];
				if (z.zniszczony) continue;
				var na = (Component)Activator.CreateInstance(z.GetType());
				g.Dodaj(na);
				mapa[z] = na;
				pary.Add((z, na));
			}
			foreach (Transform d in ot.dzieci)
			{
				if (d.zniszczony) continue;
				Transform dt = Kopiuj(d.gameObject, mapa, pary).transform;
				dt.rodzic = t;
				t.dzieci.Add(dt);
			}
			return g;
		}

		static readonly Dictionary<Type, List<FieldInfo>> polaTypu = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>Public and [SerializeField] instance fields, not [NonSerialized].</summary>
		static List<FieldInfo> Pola(Type typ)
		{
			if (polaTypu.TryGetValue(typ, out var lista)) return lista;
			lista = new List<FieldInfo>();
			for (Type t = typ; t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
						lista.Add(f);
			polaTypu[typ] = lista;
			return lista;
		}

		static void KopiujPola(Component z, Component na, Dictionary<Object, Object> mapa)
		{
			foreach (FieldInfo f in Pola(z.GetType()))
				f.SetValue(na, Mapuj(f.GetValue(z), mapa));
		}

		static object Mapuj(object v, Dictionary<Object, Object> mapa)
		{
			switch (v)
			{
				case Object o: return mapa.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					var nowa = (Array)a.Clone();
					for (int i = 0; i < a.Length; i++) nowa.SetValue(Mapuj(a.GetValue(i), mapa), i);
					return nowa;
				case IList l when v.GetType().IsGenericType:
					var lista = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in l) lista.Add(Mapuj(e, mapa));
					return lista;
				// Other references, such as instances of [Serializable] classes, are shared with
				// the original here, while Unity's serializer gives the copy its own instances.
				default: return v;
			}
		}
	}
}
