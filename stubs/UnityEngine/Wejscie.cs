// A stand-in for the Unity engine: input as the game reads it, set by the host through its feed.
// As Unity does on touch screens, touch 0 also moves the mouse and presses and releases button 0.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Escape = 27, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		S = 115, Keypad1 = 257, Keypad2 = 258, Keypad4 = 260, Keypad5 = 261, Keypad7 = 263, Keypad8 = 264,
		KeypadMinus = 269, KeypadPlus = 270
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly bool[] wcisniety = new bool[3], wcisnietoTeraz = new bool[3], puszczonoTeraz = new bool[3];
		static readonly bool[] wcisnieto = new bool[3], puszczono = new bool[3];
		static readonly HashSet<KeyCode> klawisze = new HashSet<KeyCode>(), klawiszeTeraz = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> osie = new Dictionary<string, float>();
		static readonly List<Touch> dotyki = new List<Touch>(), dotykiTeraz = new List<Touch>();
		static Vector2 przewijanie, przewijanieTeraz;

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => wcisniety[button];
		public static bool GetMouseButtonDown(int button) => wcisnietoTeraz[button];
		public static bool GetMouseButtonUp(int button) => puszczonoTeraz[button];
		public static bool GetKeyDown(KeyCode key) => klawiszeTeraz.Contains(key);
		/// <summary>
		/// An axis never fed reads 0 in this stub, unlike Unity, which throws for an axis name that
		/// is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => osie.TryGetValue(axisName, out float v) ? v : 0;
		public static Vector2 mouseScrollDelta => przewijanieTeraz;
		public static int touchCount => dotykiTeraz.Count;
		public static Touch GetTouch(int index) => dotykiTeraz[index];

		internal static void Zeruj()
		{
			Array.Clear(wcisniety); Array.Clear(wcisnieto); Array.Clear(puszczono);
			klawisze.Clear(); osie.Clear(); dotyki.Clear(); przewijanie = Vector2.zero;
			KoniecKlatki();
			dotykiTeraz.Clear();
			mousePosition = Vector3.zero;
		}

		internal static void PoczatekKlatki()
		{
			var poprzednie = new List<Touch>(dotykiTeraz);
			dotykiTeraz.Clear();
			for (int i = 0; i < dotyki.Count; i++)
			{
				Touch t = dotyki[i];
				// Every touch gets a fixed 1/60 s here, while Unity gives the time since the touch
				// last changed.
				t.deltaTime = 1 / 60f;
				t.deltaPosition = i < poprzednie.Count && t.phase != TouchPhase.Began ? t.position - poprzednie[i].position : Vector2.zero;
				dotykiTeraz.Add(t);
			}
			dotyki.Clear();
			if (dotykiTeraz.Count > 0)
			{
				mousePosition = dotykiTeraz[0].position;
				if (dotykiTeraz[0].phase == TouchPhase.Began) Feed.Press(0);
				if (dotykiTeraz[0].phase == TouchPhase.Ended || dotykiTeraz[0].phase == TouchPhase.Canceled) Feed.Release(0);
			}
			for (int i = 0; i < 3; i++) { wcisnietoTeraz[i] = wcisnieto[i]; puszczonoTeraz[i] = puszczono[i]; }
			Array.Clear(wcisnieto); Array.Clear(puszczono);
			klawiszeTeraz.UnionWith(klawisze); klawisze.Clear();
			przewijanieTeraz = przewijanie; przewijanie = Vector2.zero;
		}

		internal static void KoniecKlatki()
		{
			Array.Clear(wcisnietoTeraz); Array.Clear(puszczonoTeraz);
			klawiszeTeraz.Clear();
			przewijanieTeraz = Vector2.zero;
		}

		/// <summary>The host's feed: each event is read by the next frame.</summary>
		public static class Feed
		{
			public static void MouseTo(float x, float y) { mousePosition = new Vector3(x, y, 0); }
			public static void Press(int button) { wcisnieto[button] = true; wcisniety[button] = true; }
			public static void Release(int button) { puszczono[button] = true; wcisniety[button] = false; }
			public static void Key(KeyCode key) { klawisze.Add(key); }
			public static void Axis(string name, float value) { osie[name] = value; }
			public static void Scroll(float value) { przewijanie = new Vector2(0, value); }
			public static void Touch(float x, float y, TouchPhase phase) { dotyki.Add(new Touch { position = new Vector2(x, y), phase = phase }); }
		}
	}
}
