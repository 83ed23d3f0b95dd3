/// <summary>
/// Item ids that code names directly; the same strings as PlayerItems' item names, usable as case labels.
/// </summary>
public static class ItemId
{
	public const string experience = PlayerItems.ExperienceName;
	public const string coin = PlayerItems.coinName;
	public const string ruby = PlayerItems.rubyName;
}
