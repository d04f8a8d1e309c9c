// Stand-in for Unity UI (UnityEngine.UI) and UnityEngine.Events: the texts, images and buttons
// keep what the game sets, for the host's screen and the tests. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Font : Object
	{
	}

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum VerticalWrapMode { Truncate, Overflow }

	public enum HorizontalWrapMode { Wrap, Overflow }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			// Unity calls each listener directly; this stub hands each call to Engine.Run under
			// the label "onClick".
			foreach (UnityAction call in listeners.ToArray()) Engine.Run(() => call(), "onClick");
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
		public Font font;
		public int fontSize = 14;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public float lineSpacing = 1f;
		public VerticalWrapMode verticalOverflow;
		public HorizontalWrapMode horizontalOverflow;
	}

	public class Image : Graphic
	{
		public float fillAmount = 1f;
	}

	public class RawImage : Graphic
	{
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();

		protected virtual void Awake() { }
	}
}
