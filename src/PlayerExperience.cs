/*
 * Holds the per-level experience table and converts experience into a level and a progress range.
 * GetLevel and Player.UpdateLevel set the static minExp and maxExp that tillLevelUp, getLabel and
 * GetProgress read.
 */
using UnityEngine;

[System.Serializable]
public class ExperienceType
{
	public int experience = 100;
	public float challengeChance = 0.05f;
	public ItemPrice[] Bonus;

    public QuestType[] premadeQuests;
    public int tutorialQuests;
    public int easyQuests;
}

public class PlayerExperience : MonoBehaviour
{
    public ExperienceType[] types;
    public static PlayerExperience instance;

    public static int maxExp;
    public static int minExp;


    private void Awake()
    {
        instance = this;
    }


    public static int GetLevel(int experience)
    {
        int level = 0;

        for (int i = 0; i < instance.types.Length; i++)
        {
            // With thresholds 100, 250, 500: 120 stops at index 1 (range 100 to 250), 50 stops at
            // index 0 and then returns level 1, and 600 falls to the last index 2.
            if (instance.types[i].experience > experience || i == instance.types.Length - 1)
            {
                level = i; //use it as array length

                maxExp = instance.types[i].experience;

                if (i > 0)
                    minExp = instance.types[i - 1].experience;
                else
                    minExp = 0;

                break;
            }
        }

        if (level >= instance.types.Length)
            level = instance.types.Length - 1;

        if (level == 0)
            level = 1;

        return level;
    }

    public static ItemPrice[] getBonus(int pLevel)
    {
		// Level n reads row n-1, so level 1 gets the first row's bonus.
		if (pLevel - 1 < instance.types.Length)
			return instance.types[pLevel - 1].Bonus;
		
		return null;
    }

    
	public static int tillLevelUp{get{
        
			if (Player.instance.level < instance.types.Length-1)
				return maxExp - Player.instance.experience;
		
			return 0;
	}}
		
	
	public static string getLabel(int exp)
	{
        if (Player.instance == null || instance == null)
            return string.Empty;

        if (Player.instance.level < instance.types.Length - 1)
        {
            int v = exp - minExp;
            return v.ToString() + " / " + (maxExp - minExp).ToString();
        }
        else
        {
            return "Max";
        }
     }
	
	public static float GetProgress(int experience)
    {
        // With range 100 to 250, experience 120 gives about 13.3 percent, and getLabel shows "20 /
        // 150".
        return (float)(experience - minExp) / (float)(maxExp - minExp) * 100;
    }
}
