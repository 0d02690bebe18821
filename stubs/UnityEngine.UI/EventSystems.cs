// Stand-in for Unity's UnityEngine.EventSystems: the event system and input modules keep their
// settings; no input is dispatched.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public int pixelDragThreshold = 5;

		protected virtual void OnEnable() { current = this; }
	}

	public class BaseInputModule : UIBehaviour { }

	public class StandaloneInputModule : BaseInputModule
	{
		public bool allowActivationOnMobileDevice;
	}

	public class TouchInputModule : BaseInputModule { }
}
