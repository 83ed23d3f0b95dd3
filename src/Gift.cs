/*
 * A gift record that can be copied from a catalog entry for a sender, built from a name and a
 * fixed count, or read back from JSON. count turns multiplier and adder into an item amount scaled
 * by a level, and serialize writes the same short keys that the JSON constructor reads.
 */
using UnityEngine;
using System;

[Serializable]
public class Gift {
	public int giftCode;
	public string name;
	public float multiplier;
	public int adder = 1;
	string fromUID = string.Empty;

	public  Gift(string pFBID, Gift source) {
		fromUID = pFBID;
		giftCode = source.giftCode;
		name = source.name;
		multiplier = source.multiplier;
		adder = source.adder;
	}

	/// <summary>
	/// Used for "name:count" server replies: with multiplier 0, count returns exactly pCount
	/// whatever the level.
	/// </summary>
	public Gift(string pFBID, string pName, int pCount) {
		fromUID = pFBID;
		name = pName;
		adder = pCount;
		multiplier = 0;
		giftCode = 0;
	}

	/// <summary>
	/// A missing add key sets adder to 0 rather than the field's default of 1, so the round trip
	/// with serialize stays consistent.
	/// </summary>
	public Gift(JSONObject data) {
		if (data.HasField("name")) name = data.GetField("name").str;
		if (data.HasField("uid")) fromUID = data.GetField("uid").str;
		if (data.HasField("code"))
			giftCode = (int) data.GetField("code").n;
		else giftCode = 0;
		if (data.HasField("mul")) multiplier = data.GetField("mul").n;
		else multiplier = 0;
		if (data.HasField("add")) adder = (int) data.GetField("add").n;
		else adder = 0;
	}


	public string FBID {
		get {
			return fromUID;
		}
		set {
			fromUID = value;
		}
	}

	public int count(Friend pFriend) {
		// For example, multiplier 0.5 with a level 7 friend and adder 1 gives (int)4.5, which is
		// 4.
		// Without an account the player's own level, which the account's level follows, is used.
		return (int)(multiplier * (pFriend != null ? pFriend.level : Player.instance.level) + adder);
	}

	public JSONObject serialize() {
		JSONObject retn = new JSONObject();
		// Values at zero or below are omitted, and the JSON constructor reads their absence back
		// as 0.
		if (giftCode > 0) retn.AddField("code", giftCode);
		retn.AddField("name",name);
		if (multiplier > 0) retn.AddField("mul", multiplier);
		if (adder > 0) retn.AddField("add", adder);
		retn.AddField("uid", fromUID);
		return retn;
	}
}
