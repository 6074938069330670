// Stand-in for the Unity engine (not the engine itself): UI components, UnityEvent, pointer
// event interfaces and scene management. Nothing is drawn; the components keep their state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class RectTransform : Transform
	{
		public Vector2 anchorMin, anchorMax, anchoredPosition, sizeDelta, offsetMin, offsetMax, pivot;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToList()) call();
		}

		/// <summary>
		/// For Instantiate: listeners on an object (those a scene wires) are carried over, pointed
		/// at the copy where the object was copied; listeners added at run time are not.
		/// </summary>
		internal UnityEvent Copy(Func<object, object> remap)
		{
			var copy = new UnityEvent();
			foreach (UnityAction call in listeners)
				if (call.Target is Object)
					copy.listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), remap(call.Target), call.Method));
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : Behaviour
	{
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public int pointerId;
		public Vector2 position;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>Swaps scenes at the end of the frame; the names are the host's build settings.</summary>
		public static void LoadScene(string sceneName) { EngineHost.sceneToLoad = sceneName; }

		public static Scene GetActiveScene() { return EngineHost.activeScene; }
	}
}
