using System.Collections.Generic;

/// <summary>
/// Keeps the enabled attackables of the mission.
/// </summary>
public static class AttackableObjectManager
{
	private static List<AttackableObject> s_objects = new List<AttackableObject>();

	public static void Register(AttackableObject obj)
	{
		if (!s_objects.Contains(obj))
		{
			s_objects.Add(obj);
		}
	}

	public static void Unregister(AttackableObject obj)
	{
		s_objects.Remove(obj);
	}

	/// <summary>
	/// Adds every registered attackable that is not the player.
	/// </summary>
	public static void GetEnemyObjects(List<AttackableObject> enemies)
	{
		s_objects.RemoveAll(o => o == null);
		foreach (AttackableObject obj in s_objects)
		{
			if (!(obj is Player))
			{
				enemies.Add(obj);
			}
		}
	}

	/// <summary>
	/// The first living attackable with that unit id, or null.
	/// </summary>
	public static AttackableObjectReference GetFirstActiveObjectRefWithID(string unitID)
	{
		s_objects.RemoveAll(o => o == null);
		foreach (AttackableObject obj in s_objects)
		{
			if (obj.UnitID == unitID && !obj.IsDead())
			{
				return obj.Ref;
			}
		}
		return null;
	}
}
