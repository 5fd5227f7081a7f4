// Stand-in for Unity's UI module (UnityEngine.UI) and its events: the widgets hold their values,
// a click is onClick.Invoke(), and vertex effects run over a plain quad of the graphic's rect.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	/// <summary>
	/// Listeners are called over a copy of their list, so one may remove itself while being called;
	/// the widgets only hold values and raise their events, and a Graphic's quad is built and
	/// passed to its enabled vertex effects when SetVerticesDirty is called.
	/// </summary>
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		private readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
	}
}

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector2 uv0;
		public Vector2 uv1;
	}

}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;

	/// <summary>
	/// A drawn element: its colour, material, and the vertices of its rect after the vertex effects
	/// on its object.
	/// </summary>
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : UIBehaviour
	{
		private static Material defaultMaterial;
		private Material graphicMaterial;

		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get { return graphicMaterial ?? DefaultMaterial; } set { graphicMaterial = value; } }
		public static Material DefaultMaterial { get { return defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public List<UIVertex> vertices { get; private set; } = new List<UIVertex>();

		/// <summary>
		/// The quad is rebuilt and the effects run at once; Unity only marks the graphic and
		/// rebuilds it in a later canvas update.
		/// </summary>
		public virtual void SetVerticesDirty()
		{
			Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
			vertices = new List<UIVertex>
			{
				new UIVertex { position = new Vector3(r.xMin, r.yMin), uv0 = new Vector2(0, 0) },
				new UIVertex { position = new Vector3(r.xMin, r.yMax), uv0 = new Vector2(0, 1) },
				new UIVertex { position = new Vector3(r.xMax, r.yMax), uv0 = new Vector2(1, 1) },
				new UIVertex { position = new Vector3(r.xMax, r.yMin), uv0 = new Vector2(1, 0) }
			};
			foreach (BaseVertexEffect effect in GetComponents<BaseVertexEffect>())
				if (effect.enabled) effect.ModifyVertices(vertices);
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		public Sprite sprite { get; set; }
		public Type type { get; set; }
		public float fillAmount { get; set; } = 1F;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
	}

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		/// <summary>
		/// A fixed estimate of half the font size per character; Unity measures the font.
		/// </summary>
		public float preferredWidth { get { return text.Length * fontSize * 0.5F; } }
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
		public abstract void ModifyVertices(List<UIVertex> vertices);
	}

	public class Shadow : BaseVertexEffect
	{
		public Color effectColor { get; set; } = new Color(0, 0, 0, 0.5F);
		/// <summary>
		/// This adds no vertices, and Outline inherits it, unlike Unity, where Shadow adds an
		/// offset copy in effectColor and Outline adds four.
		/// </summary>
		public override void ModifyVertices(List<UIVertex> vertices) { }
	}

	public class Outline : Shadow
	{
	}

	/// <summary>
	/// A clickable element; changing interactable moves it to the Normal or Disabled state.
	/// </summary>
	public class Selectable : UIBehaviour
	{
		protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Disabled = 3 }

		private bool isInteractable = true;

		public bool interactable
		{
			get { return isInteractable; }
			set
			{
				if (isInteractable == value) return;
				isInteractable = value;
				if (gameObject.activeInHierarchy) DoStateTransition(CurrentState, false);
			}
		}

		private SelectionState CurrentState { get { return isInteractable ? SelectionState.Normal : SelectionState.Disabled; } }

		protected override void OnEnable() { DoStateTransition(CurrentState, true); }
		protected virtual void DoStateTransition(SelectionState state, bool instant) { }

		/// <summary>
		/// The stand-in's press: the pressed state while held, back to normal on release.
		/// </summary>
		public virtual void OnPointerDown() { if (isInteractable) DoStateTransition(SelectionState.Pressed, false); }
		public virtual void OnPointerUp() { DoStateTransition(CurrentState, false); }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		private bool on = true;

		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : UIBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		private Vector2 position;

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();
		public RectTransform content { get; set; }
		public Vector2 velocity { get; set; }

		public Vector2 normalizedPosition
		{
			get { return position; }
			set
			{
				// Only the stored value and the event change; Unity moves the content.
				if (position == value) return;
				position = value;
				onValueChanged.Invoke(value);
			}
		}

		public float horizontalNormalizedPosition { get { return position.x; } set { normalizedPosition = new Vector2(value, position.y); } }
		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class ContentSizeFitter : UIBehaviour
	{
		public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

		/// <summary>
		/// Unity's default here is Unconstrained.
		/// </summary>
		public FitMode horizontalFit { get; set; } = FitMode.PreferredSize;

		/// <summary>
		/// Sets the width to the preferred width of the text on the same object.
		/// </summary>
		public void SetLayoutHorizontal()
		{
			Text text = GetComponent<Text>();
			RectTransform rect = transform as RectTransform;
			if (text != null && rect != null && horizontalFit == FitMode.PreferredSize) rect.sizeDelta = new Vector2(text.preferredWidth, rect.sizeDelta.y);
		}
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; } = -1F;
		public float preferredWidth { get; set; } = -1F;
	}

	public class GridLayoutGroup : UIBehaviour
	{
		public Vector2 cellSize { get; set; } = new Vector2(100, 100);
	}
}
