// A stand-in for the Unity engine: camera, renderers, textures, lights, animation and audio as
// plain state; the camera's projection is orthographic along its forward axis.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LightShadows { None, Hard, Soft }

	public class Camera : Behaviour
	{
		[SerializeField] float proporcje = 1280f / 720f, rozmiar = 5;
		[SerializeField] bool ortograficzna = true;
		public float aspect { get => proporcje; set => proporcje = value; }
		public float orthographicSize { get => rozmiar; set => rozmiar = value; }
		public bool orthographic { get => ortograficzna; set => ortograficzna = value; }
		public bool useOcclusionCulling { get; set; } = true;

		public static Camera main
		{
			get
			{
				// A disabled Camera component still counts here, while Unity's Camera.main returns
				// only an enabled camera tagged MainCamera.
				foreach (GameObject g in PlayerLoop.obiekty)
					if (!g.zniszczony && g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent(typeof(Camera)) is Camera c) return c;
				return null;
			}
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint(p);
			// The orthographic flag is ignored, so this always maps as an orthographic camera
			// would, whereas Unity projects through the view frustum for a perspective camera.
			return transform.position + transform.right * ((v.x - 0.5f) * 2 * rozmiar * proporcje)
				+ transform.up * ((v.y - 0.5f) * 2 * rozmiar) + transform.forward * p.z;
		}

		internal Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) / (2 * rozmiar * proporcje) + 0.5f,
				Vector3.Dot(d, transform.up) / (2 * rozmiar) + 0.5f, Vector3.Dot(d, transform.forward));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward);
	}

	public class Shader
	{
		public string name;
		/// <summary>
		/// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public virtual int width => 0;
		public virtual int height => 0;
	}

	public class Texture2D : Texture
	{
		readonly int szerokosc, wysokosc;
		Color32[] piksele;
		public Texture2D(int width, int height) { szerokosc = width; wysokosc = height; piksele = new Color32[width * height]; }
		public override int width => szerokosc;
		public override int height => wysokosc;
		public void SetPixels32(Color32[] colors) { piksele = (Color32[])colors.Clone(); }
		public Color32[] GetPixels32() => (Color32[])piksele.Clone();
		public void Apply() { }
	}

	public class Material
	{
		public Shader shader;
		public Texture mainTexture;
	}

	/// <summary>Missing art: each renderer draws a blank material of its own.</summary>
	public class Renderer : Component
	{
		[SerializeField] bool wlaczony = true;
		Material materialWlasny;
		public bool enabled { get => wlaczony; set => wlaczony = value; }
		public Material material { get => materialWlasny ??= new Material(); set => materialWlasny = value; }
	}

	public class Light : Behaviour
	{
		[SerializeField] LightShadows cienie;
		[SerializeField] float zasieg = 10, natezenie = 1;
		public LightShadows shadows { get => cienie; set => cienie = value; }
		public float range { get => zasieg; set => zasieg = value; }
		public float intensity { get => natezenie; set => natezenie = value; }
	}

	public class AnimationState
	{
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> stany = new Dictionary<string, AnimationState>();

		/// <summary>The clip that plays now, or null.</summary>
		public string playing { get; private set; }

		/// <summary>
		/// An unknown name still gets a state here and the result is always true, unlike Unity,
		/// which returns false when no such clip exists.
		/// </summary>
		public bool Play(string animation)
		{
			foreach (AnimationState s in stany.Values) s.enabled = false;
			this[animation].enabled = true;
			playing = animation;
			return true;
		}

		public AnimationState this[string name]
		{
			get
			{
				if (!stany.TryGetValue(name, out AnimationState s)) stany[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] float glosnosc = 1;
		public float volume { get => glosnosc; set => glosnosc = value; }
		/// <summary>No sound is played here.</summary>
		public void Play() { }
	}
}
