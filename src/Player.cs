/*
 * Holds the player's experience, level, tutorial step, quest counter and last scene, and turns
 * them to and from a JSON profile string. Experience changes go through AddExperience into
 * UpdateLevel. UpdateLevel derives the level from PlayerExperience and caps experience at the last
 * table threshold; on a real level change it opens the level-up window and refreshes quests.
 * Unserialize reads stored fields and then calls UpdateLevel, while Serialize bumps a version
 * counter and writes fields back.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	public int experience;
	public int level;
	public int tutstep;
	public int questGenNum;
	public string lastScene;

	// profile stuff
	public string serializedProfile = string.Empty;

	public static PlayerHandler ExperienceChangeEvent;
	public static PlayerHandler LevelUpEvent;

	public static int version;
	public static bool needLike = true;

	public static string lastBonusDay = string.Empty;
	public static int BonusDayNo;

	public static Player instance;

	public void Awake()
	{
		instance = this;
	}

	public static void UpdateLevel()
	{
		int oldLevel = instance.level;

		// The level is recomputed only below the last table index; once there, it stays.
		if (instance.level < PlayerExperience.instance.types.Length - 1)
			instance.level = PlayerExperience.GetLevel(instance.experience);

		// At the cap the progress range is pinned to the last two thresholds, so the table needs
		// at least two rows.
		if (instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience)
		{
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
			PlayerExperience.maxExp = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;
			PlayerExperience.minExp = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 2].experience;
		}

		// A change from level 0 never counts as a level-up, so a fresh profile rising to level 1
		// shows no window.
		if (oldLevel != instance.level && oldLevel > 0 && Profile.loaded)
		{
			GUID.instance.showLevelUp();

			instance.questGenNum = 0;
			Quests.fillQuests(false);

			foreach (var item in Sections.instance.GetComponentsInChildren<Section>())
				item.CheckCollider();

			Mimenia.SDK.BannerRouter.BannerRouter.SetEvent(Mimenia.SDK.BannerRouter.RouterEvent.LEVEL, instance.level.ToString());
		}

		ExperienceChangeEvent.Invoke();
	}

	public static void wasLevelUp()
	{
		LevelUpEvent.Invoke();
	}

	public static void AddExperience(int amount)
	{
		instance.experience += amount;

		if (instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience)
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;

		UpdateLevel();
	}

	public static void Unserialize()
	{
		JSONObject obj = new JSONObject(instance.serializedProfile);

		if (obj.HasField("experience"))
			instance.experience = (int)obj.GetField("experience").n;
		else
			instance.experience = 0;
			
		// The key is written while needLike is true; a profile never saved (no version) asks too.
		needLike = obj.HasField("needLike") || !obj.HasField("version");
		
		if (obj.HasField("version"))
		{
			version = (int)obj.GetField("version").n;
		}
		else
		{
			version = 0;
		}

		if (obj.GetField("level") != null)
			instance.level = (int)obj.GetField("level").n;
		else
			instance.level = 0;

		if (StoryList.serializedData == string.Empty)
		{
			foreach (var quest in StoryList.instance.Quests)
			{
				if (obj.GetField("sq_" + quest.Key) != null)
					quest.Value.isComplete = (int)obj.GetField("sq_" + quest.Key).n;

				if (obj.GetField("sq_seen_" + quest.Key) != null)
					quest.Value.seen = true;
			}
		}

		// The level must be settled before tutstep, because a stored tutorial step is kept only
		// below level 7.
		UpdateLevel();

		if (obj.GetField("tutstep") != null && instance.level < 7)
			instance.tutstep = (int)obj.GetField("tutstep").n;
		else
			instance.tutstep = 0;

		if (obj.GetField("qgennum") != null)
			instance.questGenNum = (int)obj.GetField("qgennum").n;
		else
			instance.questGenNum = 0;

		// Tutorial mode is only switched on here: any saved step, or a level below 4, activates
		// it.
		if (instance.tutstep > 0 || instance.level < 4)
		{
			Traning.Active = true;
		}

		if (obj.GetField("scene") != null)
			instance.lastScene = obj.GetField("scene").str;
		else
			instance.lastScene = "start";

		// Bonus-day values keep their previous contents when the profile lacks these keys.
		if (obj.HasField("BONUSDAY"))
		{
			lastBonusDay = obj.GetField("BONUSDAY").str;
		}

		if (obj.HasField("BONUSDAYNO"))
		{
			BonusDayNo = (int)obj.GetField("BONUSDAYNO").n;
		}

		if (instance.experience >= PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience)
			instance.experience = PlayerExperience.instance.types[PlayerExperience.instance.types.Length - 1].experience;

		if (BGObjects.instance)
			BGObjects.resetSmoke();

	}

	public static string Serialize()
	{
		// Every call raises version by one, so it counts serialisations including this one.
		version++;

		JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);

		obj.AddField("experience", instance.experience);
		obj.AddField("level", instance.level);
		obj.AddField("BONUSDAY", lastBonusDay);
		obj.AddField("BONUSDAYNO", BonusDayNo);

		obj.AddField("qgennum", instance.questGenNum);

		// A zero tutstep is omitted, and Unserialize then reads the missing key as 0.
		if (instance.tutstep > 0)
			obj.AddField("tutstep", instance.tutstep);


		obj.AddField("version", version);

		// Only presence matters, since Unserialize tests HasField. After DoRate clears the flag,
		// the key disappears.
		if (needLike)
			obj.AddField("needLike", 1);

		instance.serializedProfile = obj.print();
		return instance.serializedProfile;
	}

	public void DoRate()
	{
		needLike = false;
		Application.OpenURL("market://details?id=" + Game.storePlace);
	}
}
