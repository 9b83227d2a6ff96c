// Stand-in for Unity's UI (uGUI), UnityEvent and EventSystem (engine not available here; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		/// <summary>
		/// current is never null in this stub, unlike Unity, where it is null while no EventSystem
		/// is active.
		/// </summary>
		public static EventSystem current { get; set; } = new EventSystem();
		// Whether the current touch is on the UI, as the host says.
		public bool IsPointerOverGameObject() => Input.overUI;
		public bool IsPointerOverGameObject(int pointerId) => Input.overUI;
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		float alpha = 1, from, to, time, duration; // the canvas alpha that CrossFadeAlpha fades
		bool unscaled;

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			from = this.alpha; to = alpha; time = 0; this.duration = duration; unscaled = ignoreTimeScale;
			if (!ModulesTick.fading.Contains(this)) ModulesTick.fading.Add(this);
		}
		// Returns true when the fade has finished.
		internal bool Fade(float dt, float unscaledDt)
		{
			time += unscaled ? unscaledDt : dt;
			alpha = duration <= 0 || time >= duration ? to : Mathf.Lerp(from, to, time / duration);
			return alpha == to;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[System.Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public float minValue = 0, maxValue = 1;
		float v;
		public float value { get => v; set => v = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class ScrollRect : Behaviour
	{
		public Vector2 velocity;
		public void StopMovement() => velocity = new Vector2(0, 0);
	}
}
