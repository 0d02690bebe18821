// Stand-in for Unity UI (UnityEngine.UI) and UnityEngine.Events: the components keep the state the
// scripts set and read and draw nothing; events call their listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> m_listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_listeners.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction call in m_listeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public virtual void SetAllDirty() { }
	}

	public class MaskableGraphic : Graphic { }

	[RequireComponent(typeof(CanvasRenderer))]
	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class GridLayoutGroup : EventSystems.UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing = Vector2.zero;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine
{
	public class Material : Object { }
	public class Texture : Object { }
	/// <summary>An image: no pixels are kept.</summary>
	public class Texture2D : Texture { }

	/// <summary>Keeps the alpha and material it is given.</summary>
	public class CanvasRenderer : Component
	{
		float m_alpha = 1f;
		public Material material { get; private set; }
		public void SetAlpha(float alpha) { m_alpha = alpha; }
		public float GetAlpha() { return m_alpha; }
		public void SetMaterial(Material material, Texture texture) { this.material = material; }
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}
}
