// A stand-in for the Unity engine: the UI components as plain state (text, colour, size), and
// the buttons that the host presses.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> sluchacze = new List<UnityAction>();
		public void AddListener(UnityAction call) { sluchacze.Add(call); }
		/// <summary>An exception in a listener is logged, as the player loop logs one, and the rest go on.</summary>
		public void Invoke()
		{
			foreach (UnityAction a in sluchacze.ToArray())
				try { a(); }
				catch (Exception e) { PlayerLoop.Zapisz(a.Method.DeclaringType.Name, a.Method.Name, e); }
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		[SerializeField] Color kolor = Color.white;
		public Color color { get => kolor; set => kolor = value; }
		public RectTransform rectTransform => transform as RectTransform;
	}

	public class Text : Graphic
	{
		[SerializeField] string tresc = "";
		public string text { get => tresc; set => tresc = value; }
	}

	public class Image : Graphic { }

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		[NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
