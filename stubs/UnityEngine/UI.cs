// Stand-in for the Unity engine (not Unity itself): UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.UI, with only the members that the game's scripts call. UI components keep what they
// are given; a test or run presses a button by invoking its onClick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<UnityAction> calls = new List<UnityAction>();

		/// <summary>A copy whose listeners bound to a copied object's method are bound to the copy.</summary>
		internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.calls = calls.Select(c => {
				Object target;
				return c.Target is Object o && map.TryGetValue(o, out target) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, c.Method) : c;
			}).ToList();
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { calls.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in calls.ToList()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public bool used { get; private set; }
		public void Use() { used = true; }
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Button : MonoBehaviour
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
