// Stand-in for PlayMaker (HutongGames.PlayMaker), the visual scripting plug-in: a tutorial file
// imports its namespace and calls nothing in it.
namespace HutongGames.PlayMaker
{
	public class Fsm { }
}
