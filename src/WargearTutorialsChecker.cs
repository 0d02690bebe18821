/// <summary>
/// Which wargear tutorials the player has done, from the saved tutorial data.
/// </summary>
public static class WargearTutorialsChecker
{
	/// <summary>
	/// Done once the player has drag-equipped an item.
	/// </summary>
	public static bool IsWargearDragEquipTutorialComplete()
	{
		return GameData.GetInstance().GetTutorials().WargearTutorial_DragEquipDoneCount > 0;
	}
}
