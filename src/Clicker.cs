/*
 * Holds one clicker's inspector-set spawn settings alongside runtime counters and timestamps, and
 * saves and restores those runtime values as a JsonObject. Serialized writes each positive runtime
 * field as a string under a short key, and Load reads the same keys back, so the two must keep
 * matching key names.
 */
using UnityEngine;
using Prime31;

[System.Serializable()]
public class Clicker {
			[Tooltip("Имя")]public string name;
			[Tooltip("Прикреплять к одной из сущностей этого типа")]public EntityTypes connectTo;
			[Tooltip("Префаб сущности")]public EntityBase entity;
			[Tooltip("Возможный дроп")]public EntityDropItem[] dropItems;
	[Tooltip("Количество кликеров единовременно расположенных на поле")] public int oneTimeCount;
	[Tooltip("Время регенерации (секунд)")] public int regenerateTime;
	[Tooltip("Количество генераций за серию")] public int maxCountInSeries;
	[Tooltip("Время длительности серии (часов. 0-бесконечно)")] public int seriesTime;
	[Tooltip("Минимальный уровень игрока")] public int playerLevelMin;
	[Tooltip("Максимальный уровень игрока")] public int playerLevelMax;

	/// <summary>
	/// NonSerialized keeps these runtime values out of Unity's serialization; they persist only
	/// through Serialized and Load.
	/// </summary>
	[System.NonSerialized] public long nextGenDate = 0;
	[System.NonSerialized] public long nextSerDate = 0;
	[System.NonSerialized] public int currentCount = 0;
	[System.NonSerialized] public int generatedCount = 0;



	public JsonObject Serialized{
		get{
			JsonObject result = new JsonObject();

			// Zero or negative values are left out, so Load restores them as zero.
			if (nextGenDate > 0){
				result.Add("ngd", nextGenDate.ToString());
			}
			if (nextSerDate > 0){
				result.Add("nsd", nextSerDate.ToString());
			}
			if (currentCount > 0){
				result.Add("cc", currentCount.ToString());
			}
			if (generatedCount > 0){
				result.Add("gc", generatedCount.ToString());
			}

			return result;

		}
	}

	public void Load(JsonObject pData){
		// Resetting first means a null pData or a missing key leaves the field at zero, not at an
		// earlier value.
		nextGenDate = 0;
		nextSerDate = 0;
		currentCount = 0;
		generatedCount = 0;


		if (pData != null){

			if (pData.ContainsKey("ngd")){
				// If parsing fails, TryParse still writes 0 into the field.
				long.TryParse(pData["ngd"].ToString(), out nextGenDate);
			}
			if (pData.ContainsKey("nsd")){
				long.TryParse(pData["nsd"].ToString(), out nextSerDate);
			}
			if (pData.ContainsKey("cc")){
				int.TryParse(pData["cc"].ToString(), out currentCount);
			}
			if (pData.ContainsKey("gc")){
				int.TryParse(pData["gc"].ToString(), out generatedCount);
			}
		}


	}



}
