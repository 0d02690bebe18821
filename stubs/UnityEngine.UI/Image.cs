// Stand-in for Unity UI's graphics (UnityEngine.UI): they keep the state the scripts set and read and
// draw nothing.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		/// <summary>Counts redraw requests; nothing is redrawn.</summary>
		public int dirtyCount;
		public virtual void SetAllDirty() { dirtyCount++; }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}
}
