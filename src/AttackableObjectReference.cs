/// <summary>
/// A lasting handle on an attackable (one per object), valid while the object exists and lives.
/// </summary>
public class AttackableObjectReference
{
	private AttackableObject m_object;

	public AttackableObjectReference(AttackableObject obj)
	{
		m_object = obj;
	}

	public AttackableObject Attackable
	{
		get { return m_object; }
	}

	public bool IsValid()
	{
		return m_object != null && !m_object.IsDead();
	}
}
