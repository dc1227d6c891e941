// Stand-in for Unity's UI and events (UnityEngine.UI, UnityEngine.Events): nothing is drawn; each new
// text is logged with its object's name.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T>(T value);

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}

	public class UnityEvent<T>
	{
		readonly List<UnityAction<T>> calls = new List<UnityAction<T>>();
		public void AddListener(UnityAction<T> call) => calls.Add(call);
		public void Invoke(T value) { foreach (var c in calls.ToArray()) c(value); }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Text : Behaviour
	{
		string value;
		public Color color = Color.white;
		public string text
		{
			get => value;
			set { if (this.value != value) Host.Log(name + ": " + value); this.value = value; }
		}
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Behaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool value;
		public bool isOn { get => value; set { if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Behaviour
	{
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float v;
		/// <summary>
		/// Unlike Unity's Slider, which clamps to its min and max and notifies only on a change,
		/// this setter keeps any value and always notifies.
		/// </summary>
		public float value { get => v; set { v = value; onValueChanged.Invoke(value); } }
	}

	public class InputField : Behaviour
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		string v;
		public string text { get => v; set { v = value; onValueChanged.Invoke(value); } }
	}

	public class ScrollRect : Behaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		float v;
		public float verticalNormalizedPosition { get => v; set { v = value; onValueChanged.Invoke(new Vector2(0, value)); } }
	}
}
