using System;
using Prime31;

/// <summary>
/// A friend (or the player's own account): id on the social network, name, picture (a file for real
/// friends, a sprite name for the built-in ones), level, the time from which the next gift may be sent,
/// the chest on that friend's farm and the help clicks used there today. works is counted anew on each
/// load from the shops' workers.
/// </summary>
public class Friend
{
	/// <summary>
	/// Help clicks a friend's farm takes per day.
	/// </summary>
	public const int maxClicks = 5;

	public string FBid;
	public string Name;
	public string picture;
	public int level = 1;
	public int works;
	public long present;
	public chestData chest;
	public int clicks;
	public string clickDay = string.Empty;

	public Friend(string pID, string pName, string pPicture, int pLevel)
	{
		FBid = pID;
		Name = pName;
		picture = pPicture;
		level = pLevel;
	}

	public Friend(JsonObject data)
	{
		FBid = data["id"].ToString();
		load(data);
	}

	/// <summary>
	/// Reads the saved fields; fields missing from the data keep their values.
	/// </summary>
	public void load(JsonObject data)
	{
		if (data.ContainsKey("name")) Name = data["name"].ToString();
		if (data.ContainsKey("picture")) picture = data["picture"].ToString();
		if (data.ContainsKey("level")) int.TryParse(data["level"].ToString(), out level);
		if (data.ContainsKey("present")) long.TryParse(data["present"].ToString(), out present);
		if (data.ContainsKey("clicks")) int.TryParse(data["clicks"].ToString(), out clicks);
		if (data.ContainsKey("clickDay")) clickDay = data["clickDay"].ToString();
		if (data.ContainsKey("chest")) chest = new chestData((JsonObject)data["chest"]);
	}

	public JsonObject serialize()
	{
		JsonObject res = new JsonObject();
		res.Add("id", FBid);
		res.Add("name", Name);
		res.Add("picture", picture);
		res.Add("level", level.ToString());
		res.Add("present", present.ToString());
		if (clicks > 0)
		{
			res.Add("clicks", clicks.ToString());
			res.Add("clickDay", clickDay);
		}
		if (chest != null)
			res.Add("chest", chest.serialize());
		return res;
	}

	/// <summary>
	/// Help clicks left on this friend's farm today.
	/// </summary>
	public int clicksLeft()
	{
		if (clickDay != DateTime.Now.ToString("yyyy-MM-dd"))
			return maxClicks;
		return maxClicks - clicks;
	}

	/// <summary>
	/// A help click on an icon of this friend's farm uses one of today's clicks.
	/// </summary>
	public void doClick(EntityBase entity)
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (clickDay != today)
		{
			clickDay = today;
			clicks = 0;
		}
		clicks++;
		Friends.changed = true;
		clickLost();
	}

	/// <summary>
	/// Shows the clicks left; none left turns the farm's click icons off.
	/// </summary>
	public void clickLost()
	{
		GUID.instance.facedQList.lost(clicksLeft());
	}
}
