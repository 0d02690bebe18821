// Stand-in for Unity's Camera: only the members the game's scripts call.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
