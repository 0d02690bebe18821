// Stand-in for Unity's UnityEngine.EventSystems: the event system and input modules keep their
// settings; no input is dispatched.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public int pixelDragThreshold = 5;
	}

	public class BaseInputModule : UIBehaviour { }

	public class StandaloneInputModule : BaseInputModule
	{
		public bool allowActivationOnMobileDevice;
	}

	public class TouchInputModule : BaseInputModule { }
}
