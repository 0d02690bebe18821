/// <summary>
/// How often each tutorial and hint has been shown, kept in the save.
/// </summary>
public class GameDataTutorials
{
	public int MeleeTutorial_MeleeBarInteractionHintShowCount = 0;
	public int MeleeTutorial_BaseHitShowCount = 0;
	public int MeleeTutorial_SecondBaseHitShowCount = 0;
	public int MeleeTutorial_EnemyInitiatedShowCount = 0;
	public int WeaponTutorial_MeltaGunHintShowCount = 0;
	public int WeaponTutorial_ThermalCannonHintShowCount = 0;
	public int WeaponTutorial_GatlingCannonHintShowCount = 0;
	public int ShieldTutorial_RS02ShowCount = 0;
	public int WargearTutorial_DragEquipDoneCount = 0;

	public void Load(PTKeyValueStore kvs)
	{
		// GetFields visits every public field, so a new public int field is loaded and saved under
		// "Tutorials." plus its name. Save casts each value to int, so every public field here
		// must be an int. Renaming a field changes its key and loses its stored count.
		foreach (System.Reflection.FieldInfo field in typeof(GameDataTutorials).GetFields())
		{
			field.SetValue(this, kvs.GetInt("Tutorials." + field.Name, 0));
		}
	}

	public void Save(PTKeyValueStore kvs)
	{
		foreach (System.Reflection.FieldInfo field in typeof(GameDataTutorials).GetFields())
		{
			kvs.SetInt("Tutorials." + field.Name, (int)field.GetValue(this));
		}
	}
}
