/// <summary>
/// The longest running timer of one kind of entity, for a push reminder.
/// </summary>
public class timeState
{
	public EntityTypes type;
	public int timer;

	public timeState(EntityTypes pType, int pTimer)
	{
		type = pType;
		timer = pTimer;
	}
}
