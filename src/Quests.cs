/*
 * Builds and tracks the player's quest boards. Which buildings get a board depends on player
 * level. Each new quest picks item types and counts from a per-item complexity table, and its
 * rewards scale with those counts. State is static: the quest list, its cached JSON string and the
 * weight table, which is built on first use and recomputed when the player level changes.
 * fillQuests calls makeNewQuest for each free board; makeNewQuest picks a complexity kind,
 * refreshes weights through UpdateQuestWeights, chooses items with tryFill and randomQuestItems,
 * and turns complexity into counts with ItemComplexityCount. Completion is rechecked whenever
 * PlayerItems raises its update event, and doneQuest pays out, removes the quest and refills the
 * boards.
 */
using UnityEngine;
using System.Collections.Generic;


public class Quests : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake. The static methods read inspector settings through it, so fillQuests,
	/// makeNewQuest and Unserialize need the component to have woken first.
	/// </summary>
	public static Quests instance;
	
	/// <summary>
	/// Active quests. fillQuests gives each available building one quest and may add extra quests
	/// for random buildings, up to maxCount.
	/// </summary>
	public static List<QuestType> quests = new List<QuestType>();
	/// <summary>
	/// JSON cache of the quest list. Serialize rebuilds it when asked to or when it is empty, and
	/// Unserialize reads it back.
	/// </summary>
	public static string serializedQuests;
	
	// Consts Params ---------------------------
	[Tooltip("Время регенерации квеста после удаления (сек)")]
	[Header("Board settings")]
	public int CoolDown = 600;

	/// <summary>
	/// getBonusItem compares Random.value with this chance and then draws from the weighted car
	/// list. doneQuest makes this car roll after every finished quest.
	/// </summary>
	[SerializeField]
	[Header("Special drop from car")]
	private float specchanseCar = 0.05f;
	[SerializeField]
	private List<ItemWeight> specrewardCar = new List<ItemWeight> ();

	/// <summary>
	/// This is the same roll for mobs. With the default 0.05, about one roll in twenty gives an
	/// item.
	/// </summary>
	[Header("Special drop from mob")]
	[SerializeField]
	private float specchanseMob = 0.05f;
	[SerializeField]
	private List<ItemWeight> specrewardMob = new List<ItemWeight> ();
	
	/// <summary>
	/// For each entity line beyond the first, this is added to the divisor in ItemCountComplexity
	/// and ItemComplexityCount. For example, a factory with 3 lines divides the count by 1 + 2 *
	/// 0.9 = 2.8.
	/// </summary>
	[Header("Generator settings")]
	[SerializeField]
	private float multyCraftPlant = 0.10f; // Бонус сложности за 1 кол. в мультигенераторе Plant
	[SerializeField]
	private float multyCraftPet = 0.35f; // Бонус сложности за 1 кол. в мультигенераторе Pet
	[SerializeField]
	private float multyCraftFactory = 0.9f; // Бонус сложности за 1 кол. в мультигенераторе Factory
	/// <summary>
	/// Added to modWeight in UpdateQuestWeights. A new building takes precedence over a new recipe,
	/// and challenge quests scale both bonuses by 1.5.
	/// </summary>
	[SerializeField]
	private float newRecepieBonus = 0.2f; // Бонус нового рецепта
	[SerializeField]
	private float newBuildingBonus = 0.4f; // Бонус нового здания

	/// <summary>
	/// Multiplies the summed timers of the entity's other unlocked states in InitQuestComplexity,
	/// so an entity that makes many things raises each of its items' complexity.
	/// </summary>
	[SerializeField]
	private float buildingSharePenalty = 0.15f; // Штраф за использование одного здания для генерации 2-х предметов задания вместо обычного времени генерации
	
	/// <summary>
	/// Caps plant counts in normal and challenge quests at this fraction of the entity's line
	/// count. With 10 lines, the cap is (int)(0.7 * 10) = 7 items.
	/// </summary>
	[SerializeField]
	private float maxSeedOverload = 0.7f; // Больше семечек для фруктовых плантаций

	// -----------------------------------------
	
	
	static Dictionary<string, ItemQuestWeight> weightState = new Dictionary<string, ItemQuestWeight> ();
	/// <summary>
	/// Holds the player level the weight table above (keyed by item name) was last computed for. A
	/// value of -1 forces a recompute on the next UpdateQuestWeights call.
	/// </summary>
	static int lastComplexetyLevel = -1;
	
	void Awake()
	{
		instance = this;
		// Quests are rechecked every time the inventory changes. OnDestroy removes this same
		// handler.
		PlayerItems.ItemsUpdatedEvent += checkQuestsDone;
	}

	void OnDestroy()
	{
		PlayerItems.ItemsUpdatedEvent -= checkQuestsDone;
	}

	/// <summary>
	/// Each quest updates its own done state, and then the desk building refreshes if one exists.
	/// Nothing happens when there are no quests.
	/// </summary>
	public void checkQuestsDone()
	{
		if (quests.Count > 0)
		{
			foreach (QuestType q in quests)
			{
				q.checkDone ();
			}
			if(DeskBuilding.instance)
				DeskBuilding.instance.check();
		}
	}

	public static void prepareQuests()
	{
		// Boards are filled only when no quests exist and the training step allows quest checks.
		// Otherwise the existing quests stay untouched.
		if (quests.Count<1 && Traning.isEnabled (EnableAction.QUEST_CHECK)) 
		{
			fillQuests();
		}
	}
	
	/// <summary>
	/// Example: weights 3 and 1 give a sum of 4. Rolls 0 to 2 pick the first item, and roll 3 picks
	/// the second.
	/// </summary>
	public static ItemWeight itemWeightRandom(List<ItemWeight> weightList)
	{
		int sum = 0;
		foreach(ItemWeight w in weightList)
		{
			sum += w.weight;
		}
		
		// The roll is 0 to sum-1 and an item is chosen once the running total passes the roll, so
		// each item is drawn by its weight. An empty list or all-zero weights return null.
		int rnd = Random.Range (0, sum);
		
		foreach(ItemWeight w in weightList)
		{
			rnd -= w.weight;
			if(rnd < 0) return w;
		}
		
		return null;
	}
	
	/// <summary>
	/// Draws up to count distinct candidates by their weightState weights. Each drawn weight is
	/// removed, so no candidate repeats. If there are fewer candidates than count, all of them are
	/// returned. Every candidate needs a weightState entry, or the dictionary lookup throws.
	/// </summary>
	public static List<ItemQuestType> randomQuestItems (List<ItemQuestType> candidates, int count) 
	{
		
		List<ItemQuestType> result = new List<ItemQuestType> ();
		
		List<ItemWeight> listWeight = new List<ItemWeight> ();
		
		foreach (ItemQuestType itemType in candidates) 
		{
			listWeight.Add (weightState[itemType.itemName]);
		}
		
		while (listWeight.Count > 0 && result.Count < count)
		{
			ItemWeight i = itemWeightRandom (listWeight);
			result.Add (candidates.Find(c => c.itemName == i.itemName));
			listWeight.Remove (i);
		}
		
		return result;
	}

	/// <summary>
	/// The entity type's table must be non-empty and Random.value must fall at or below its chance.
	/// Then one entry unlocked at the player's level is drawn by weight. An empty string is
	/// returned for other types, for a missed roll, or when no entry is unlocked yet.
	/// </summary>
	public static string getBonusItem(EntityTypes type)
	{
		if (instance == null)
			return string.Empty;
		if ((type == EntityTypes.MOB) && (instance.specrewardMob.Count != 0) && (Random.value <= instance.specchanseMob))
		{
			ItemWeight w = itemWeightRandom (instance.specrewardMob.FindAll (i => (i.minLevel <= Player.instance.level)));
			if (w == null)
				return string.Empty;
			else
				return w.itemName;
		}
		if ((type == EntityTypes.CAR) && (instance.specrewardCar.Count != 0) && (Random.value <= instance.specchanseCar))
		{
			ItemWeight w = itemWeightRandom (instance.specrewardCar.FindAll (i => (i.minLevel <= Player.instance.level)));
			if (w == null)
				return string.Empty;
			else
				return w.itemName;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// Every unlocked building first gets a quest. Two further level thresholds add extra slots
	/// that go to random buildings, so one building can hold two quests. With withCoolDown, the new
	/// quests wait CoolDown seconds; a value of 0 means ready now.
	/// </summary>
	public static void fillQuests(bool withCoolDown=false)
	{

		// Определяем доступные доски
		
		List<string> availBuildings = new List<string> ();
		availBuildings.Add("kindergarten");
		// maxCount is the number of board buildings plus the extra slots. For example, a player
		// past terrLevels[1] and [2] but not [3] has kindergarten, school and one extra slot, so
		// maxCount is 3.
		int maxCount = 0;
		if (Player.instance.level >= TheMap.terrLevels[1])
			availBuildings.Add("school");
		
		if (Player.instance.level >= TheMap.terrLevels[2])
			maxCount+=1;
		
		if (Player.instance.level >= TheMap.terrLevels[3])
		    availBuildings.Add("church");
		
		if (Player.instance.level >= TheMap.terrLevels[4])
			maxCount+=1;
		
		if (Player.instance.level >= TheMap.terrLevels[5])
			availBuildings.Add("university");		
		
		maxCount += availBuildings.Count;
		
		// When the boards are already full, nothing is made, checked or saved.
		if (quests.Count >= maxCount) return;
		
		// Заполняем разрешенные доски, на которых еще нет квестов
		
		Dictionary<string, bool> forQuest = new Dictionary<string, bool> ();
		
		// Every available building is marked true, and then every building that already has a
		// quest is marked false, so only empty boards get a quest here. A quest on a building that
		// is no longer available adds a false key and is ignored.
		for (int i=0;i<availBuildings.Count;i++)
		{
			forQuest[availBuildings[i]] = true;
		}
		
		foreach (QuestType q in quests) 
		{
			if(q != null)
				forQuest[q.building] = false;
		}
		
		foreach (KeyValuePair<string, bool> q in forQuest) 
		{
			if(q.Value == true)
			{
				QuestType quest = makeNewQuest(q.Key);
				// makeNewQuest returns null when the building has nothing makeable, so that board
				// stays empty.
				if(quest == null) continue;
				quest.coolDown = (withCoolDown)? Clocks.time + instance.CoolDown : 0L;
				quests.Add(quest);
			}
		}

		// добавляем квесты пока не будет достигнуто ограничение на число досок
		while (availBuildings.Count > 0 && quests.Count < maxCount) 
		{
            // This is a hard cap of eight quests, whatever maxCount is.
            if (quests.Count > 7)
            {
                break;
            }
			
			// The int Range excludes its upper bound, so any building in the list can be picked
			// here; with one building left, index 0 is always chosen.
			int index = Random.Range(0,availBuildings.Count);
			string building = availBuildings[index];
			// Because the building is removed, each building gets at most one extra quest. The
			// loop ends once every building has been tried, even if slots remain.
			availBuildings.RemoveAt(index);
			
			QuestType quest = makeNewQuest(building);
			if(quest == null) continue;
			quest.coolDown = (withCoolDown)? Clocks.time + instance.CoolDown : 0L;
			quests.Add(quest);
		}

		// Completion is rechecked against current items, and the JSON cache is rebuilt so the new
		// list gets saved.
		instance.checkQuestsDone ();
		Serialize(true);
	}
	
	/// <summary>
	/// Linear search by name: the first match wins, and null means there is no such quest.
	/// </summary>
	public static QuestType GetQuestType(string questName)
	{
		foreach(QuestType q in quests)
		{
			if(q.name == questName)
				return q;
		}
		return null;
	}
	
	/// <summary>
	/// Returns the building's quest table entries whose items appear in the list Entities.canMake
	/// returns when given 999. An unknown building or a null table gives an empty list. The result
	/// is a new list, so callers may remove entries from it.
	/// </summary>
	static List<ItemQuestType> BuildingAvailQuests (string pName) 
	{
		
		List<ItemQuestType> valueBld = null;
		List<ItemQuestType> result = new List<ItemQuestType> ();
		List<string> resAvail = Entities.canMake(999); // Доступные для создания вещи
		
		if (QuestTable.buildings.ContainsKey(pName)) // Квесты в данном здании должны присутствовать
			valueBld = QuestTable.buildings[pName];
		else
			return result;

		if (valueBld != null) // Проверим, чтобы все ингредиенты в квесте были доступны для создания
		{
			foreach (ItemQuestType item in valueBld) 
			{
				if (resAvail.Contains (item.itemName))
					result.Add (item);
			}
		}

		return result;
	}

	public static QuestType makeNewQuest(string pBld)
	{
		List<ItemQuestType> availQuests = BuildingAvailQuests (pBld);
		if (availQuests.Count<1) return null;
		
		// Определим тип квеста
		QuestComplexity questType;
		// The complexity kind follows questGenNum through the level's bands: premade, then
		// tutorial, then easy, then a roll against challengeChance, else normal. Example: with 2
		// premade, 3 tutorial and 1 easy, numbers 0-1 are premade, 2-4 tutorial, 5 easy, and from
		// 6 on the roll decides.
		ExperienceType expType = PlayerExperience.instance.types[Player.instance.level];
		if(Player.instance.questGenNum < expType.premadeQuests.Length)
		{
			questType = QuestComplexity.Premade;
		}
		else if(Player.instance.questGenNum < expType.premadeQuests.Length + expType.tutorialQuests)
		{
			questType = QuestComplexity.Tutorial;
		}
		else if(Player.instance.questGenNum < expType.premadeQuests.Length + expType.tutorialQuests + expType.easyQuests)
		{
			questType = QuestComplexity.Easy;
		}
		else if(Random.value < expType.challengeChance)
		{
			questType = QuestComplexity.Challenge;
		}
		else
		{
			questType = QuestComplexity.Normal;
		}
		
		// The counter is advanced before the premade lookup, which is why that lookup subtracts 1.
		Player.instance.questGenNum++;

		if (questType == QuestComplexity.Premade) 
		{
			// Premade quests are returned as stored, without weights, item picking or computed
			// rewards.
			return expType.premadeQuests[Player.instance.questGenNum-1];
		}

		UpdateQuestWeights(questType);

		// Определим необходимое количество итемов
		int neededItems;
		int maxItemAdd, minItemAdd;
		
		// Item kinds per quest: tutorial 1, easy 1-2, normal 1-3 (1-4 from level 20), challenge
		// 2-4 (3-6 from level 20). The int Random.Range excludes its upper bound.
		if(questType == QuestComplexity.Tutorial)
		{
			neededItems = 1;
		}
		else if(questType == QuestComplexity.Easy)
		{
			neededItems = Random.Range(1, 3);
		}
		else
		{
			maxItemAdd = 4;
			minItemAdd = 1;
			
			if (Player.instance.level >= 20) 
			{
				if(questType == QuestComplexity.Challenge)
				{
					maxItemAdd = 7;
					minItemAdd = 3;
				}
				else
				{
					maxItemAdd = 5;
				}
			} 
			else if(questType == QuestComplexity.Challenge) 
			{
				maxItemAdd = 5;
				minItemAdd = 2;
			}
			
			neededItems = Random.Range(minItemAdd,maxItemAdd);
		}

		// Определение общей сложности квеста
		float questComplexity = Mathf.Max(25 + Mathf.Sqrt((1.5f + 0.5f * neededItems) * Player.instance.level) * (Player.instance.level - 5) * 25, 50);
		
		// Определим подходящие квестовые итемы
		List<ItemQuestType> itemList = new List<ItemQuestType> ();

		// The budget above grows with level and item count and has a floor of 50. For example,
		// level 10 with 2 items gives sqrt(2.5 * 10) = 5; times 5 times 25 is 625, plus 25 is 650.
		// tryFill then picks items for the quest kind, and tutorial quests fall back to the easy
		// filter when too few items fit.
		if (questType == QuestComplexity.Tutorial) 
		{
			tryFill(availQuests, itemList, questComplexity, neededItems, QuestComplexity.Tutorial);
		}

		if ((questType == QuestComplexity.Easy) 
		    || ((questType == QuestComplexity.Tutorial) && (itemList.Count < neededItems))) 
		{
			tryFill(availQuests, itemList, questComplexity, neededItems, QuestComplexity.Easy);
		}
		
		if (questType == QuestComplexity.Challenge) 
		{
			tryFill(availQuests, itemList, questComplexity, neededItems, QuestComplexity.Challenge);
		}
		
		// Slots tryFill could not fill are taken uniformly at random from the remaining items. A
		// quest can still end up with fewer kinds if the building offers too few.
		while (availQuests.Count>0 	&& itemList.Count< neededItems) 
		{
			int index = Random.Range(0,availQuests.Count);
			itemList.Add(availQuests[index]);
			availQuests.RemoveAt(index);
		}
		
		QuestType result = new QuestType (pBld, pBld);
		int exp = 0;
		int coin = 0;

		float complexitySum = 0;

		foreach (ItemQuestType item in itemList) 
		{
			complexitySum += weightState[item.itemName].craftComplexity;
		}
		
		foreach (ItemQuestType item in itemList) 
		{
			ItemQuestWeight wItem = weightState[item.itemName];
			int pHaveItem = PlayerItems.itemCount (item.itemName);

			// Each item's share of the budget scales with a 0.85-1.05 jitter and the square root
			// of its share of the summed complexity. For example, items with complexity 10 and 30
			// get sqrt(0.25) = 0.5 and about 0.87 of the budget, so the shares add up to more than
			// one.
			float iComplexity = questComplexity * Random.Range(0.85f, 1.05f) * Mathf.Sqrt(wItem.craftComplexity / complexitySum);
			
			int icount = ItemComplexityCount(wItem, iComplexity);
			
			// Tutorial counts are capped at what the player holds (4 fewer for plants), and easy
			// counts at holdings plus a third of the level; both have a minimum of 1. Other kinds
			// cap plants by maxSeedOverload of the entity's lines, and everything else by a third
			// of the level.
			if (questType == QuestComplexity.Tutorial) 
			{
				icount = Mathf.Max (1, Mathf.Min (icount, (wItem.craftType == CraftComplexetyType.Plant)? pHaveItem-4: pHaveItem));
			} 
			else if (questType == QuestComplexity.Easy)
			{
				icount = Mathf.Max (1, Mathf.Min (icount, pHaveItem + (Player.instance.level / 3)));
			}
			else 
			{
				if(wItem.craftType == CraftComplexetyType.Plant)
					icount = Mathf.Min(icount, (int)(instance.maxSeedOverload * wItem.craftEntityCount));
				else
					icount = Mathf.Min(icount, Player.instance.level/3);		
			}
			
			// Rewards are per unit, so they grow with each item's final count.
			exp += icount * item.expReward;
			coin += icount * item.coinReward;
			
			result.requiredItems.Add(new QuestItem(item.itemName, icount));
		}
		
		// Experience and coin trade off. A multiplier m in 0.75-1.75 scales experience by m and
		// coin by 2.5 - m, so when one is high the other is low; at m = 1.25 both get 1.25.
		float expMultiplier = Random.Range(0.75f, 1.75f);
		result.addReward("experience",Mathf.RoundToInt(expMultiplier * exp));
		result.addReward("coin",Mathf.RoundToInt((2.5f - expMultiplier) * coin));
		
		return result;
	}
	
	/// <summary>
	/// On first use, this builds an entry for every item outside the experience and tool
	/// categories, classifying it by the first way Entities reports to make it. When the level
	/// changes it recomputes complexities. Finally it sets draw weights for the requested quest
	/// kind.
	/// </summary>
	private static void UpdateQuestWeights(QuestComplexity questType)
	{
		bool justInit = false;
		if (weightState == null)
			weightState = new Dictionary<string, ItemQuestWeight>();
		if (weightState.Count == 0)
		{
			foreach (ItemType item in Items.instance.types)
			{
				if (item.category == ItemCategory.EXPERIENCE || item.category == ItemCategory.TOOL)
					continue;
				ItemQuestWeight weight = new ItemQuestWeight();
				weight.itemName = item.name;
				
				List<EntityBase> entlist = Entities.getWaysToMake (item.name);
				if(entlist != null && entlist.Count >= 1)
				{
					EntityBase firstEnt = entlist[0];
					weight.craftState = firstEnt.getCraftState(item.name);
					
					// Animals and fruit both count as Pet and keep their building. Plant requires
					// the item to be plantable; anything else is Factory.
					if(firstEnt is EntityAnimal)
					{
						weight.craftType = CraftComplexetyType.Pet;
						weight.craftEntity = (firstEnt as EntityAnimal).myBuilding;
					} 
					else if (firstEnt is EntityFruit)
					{
						weight.craftType = CraftComplexetyType.Pet;
						weight.craftEntity = (firstEnt as EntityFruit).myBuilding;
					}
					else if (item.plantable)
					{
						weight.craftType = CraftComplexetyType.Plant;
					}
					else
					{
						weight.craftType = CraftComplexetyType.Factory;
					}
					
					weight.craftEntityOthers = 0;
					// For factories and plants, craftEntityOthers is the sum of timers of the
					// entity's states unlocked at the player's level, minus the item's own timer.
					if (weight.craftType == CraftComplexetyType.Factory || weight.craftType == CraftComplexetyType.Plant)
					{
						weight.craftEntity = firstEnt.name;
						foreach (EntityStateType state in firstEnt.states)
						{
							if (state.PlayerLevel <= Player.instance.level)
							{
								weight.craftEntityOthers += state.timer;
							}
						}
						weight.craftEntityOthers -= weight.craftState.timer;
					}
					// minLevel feeds the challenge filter in tryFill.
					weight.minLevel = weight.craftState.PlayerLevel;
				} 
				else 
				{
					weight.craftType = CraftComplexetyType.None;
				}

				// A false isInit tells InitQuestComplexity the complexity still has to be
				// computed.
				weight.isInit = false;
				
				weightState[weight.itemName] = weight;
			}
			
			justInit = true;
			lastComplexetyLevel = -1;
		}
		
		if(lastComplexetyLevel != Player.instance.level)
		{
			// A level change clears every flag, so each item is computed again exactly once in the
			// loop below.
			if (!justInit)
			{
				foreach (ItemQuestWeight value in weightState.Values)
				{
					value.isInit = false;
				}
			}
			foreach (ItemQuestWeight value in weightState.Values)
			{
				InitQuestComplexity(value);
			} 
			
			lastComplexetyLevel = Player.instance.level;
		}
		
		// Tutorial and easy quests favour cheap items. Complexity 10 gives weight 101, and
		// complexity 100 gives 11.
		if(questType == QuestComplexity.Tutorial || questType == QuestComplexity.Easy)
		{
			foreach (ItemQuestWeight value in weightState.Values) 
			{
				float modWeight = 1;
				if (ShopTable.isNewBuilding(value.craftEntity)) modWeight += instance.newBuildingBonus;
				else if(value.craftType != CraftComplexetyType.None && value.craftState.PlayerLevel == Player.instance.level) modWeight += instance.newRecepieBonus;

				
				value.weight = (int)(1 + 1000 / value.craftComplexity);
			}
		} 
		else if (questType == QuestComplexity.Challenge)
		{
			// Challenge quests favour costly items, with new buildings and recipes boosted 1.5
			// times. For example, complexity 40 with a new recipe and the default 0.2 bonus gives
			// 1 + 40 * 1.3 = 53.
			foreach (ItemQuestWeight value in weightState.Values) 
			{
				float modWeight = 1;
				if (ShopTable.isNewBuilding(value.craftEntity)) modWeight += instance.newBuildingBonus * 1.5f;
				else if(value.craftType != CraftComplexetyType.None && value.craftState.PlayerLevel == Player.instance.level) modWeight += instance.newRecepieBonus * 1.5f;
				value.weight = (int)(1 + value.craftComplexity * modWeight);
			}
		} 
		else 
		{
			// Normal quests flatten the spread: complexity 50 with no bonus gives 5 + 50 / 5 = 15.
			foreach (ItemQuestWeight value in weightState.Values) 
			{
				float modWeight = 1;
				if (ShopTable.isNewBuilding(value.craftEntity)) modWeight += instance.newBuildingBonus;
				else if(value.craftType != CraftComplexetyType.None && value.craftState.PlayerLevel == Player.instance.level) modWeight += instance.newRecepieBonus;
				value.weight = (int)(5 + (value.craftComplexity * modWeight) / 5);
            }
		}

	}
	
	/// <summary>
	/// The item is marked done before recursing, so an item reached again through its own
	/// ingredients returns early with its current value. Items that cannot be made get a fixed 175.
	/// </summary>
	private static void InitQuestComplexity(ItemQuestWeight item)
	{
		if (item.isInit)
			return;
		item.isInit = true;
		
		if (item.craftType == CraftComplexetyType.None)
		{
			item.craftComplexity = 175;
			return;
		}
		
		// Базовая сложность это время, поделенное на 60
		item.craftComplexity = (int)(item.craftState.timer + item.craftEntityOthers * instance.buildingSharePenalty) / 60;
		// Для фруктов и шахт базовая сложность учитывает время появления следующей единицы
		if (item.craftState.name == "fruit") 
		{
			// Example: a 600-second state, with 1200 seconds of other states and the default 0.15
			// penalty, gives (600 + 180) / 60 = 13, which fruit triples to 39.
			item.craftComplexity *= 3;
		} 
		else if (item.craftState.name == "mine") 
		{
			item.craftComplexity *= 8;
		}
		
		// Для продукции на плантациях или фермах, сложность будет сложнее (штраф количеству)
		item.craftEntityCount = ShopTable.getMaxLines (item.craftEntity);
		
		// Добавим сложности ингредиентов
		foreach (ItemPrice price in item.craftState.requiredItems) 
		{
			// Each ingredient other than the item itself adds its own complexity, scaled for the
			// needed count by ItemCountComplexity. Ingredients missing from the table add nothing.
			if (weightState.ContainsKey (price.typeName)
			    && (price.typeName != item.itemName)) 
			{
				ItemQuestWeight wPrice = weightState[price.typeName];
				
				InitQuestComplexity (wPrice);

				item.craftComplexity += ItemCountComplexity(wPrice, price.count);
			}
		}
	}

	
	/// <summary>
	/// With fewer than 2 entity lines, the cost is complexity times count. Otherwise the count is
	/// divided by 1 + (lines - 1) * usageCost, with a minimum of 1. For example, 5 units on 3 pet
	/// lines at 0.35 gives 5 / 1.7, about 2.94 times the complexity.
	/// </summary>
	public static float ItemCountComplexity(ItemQuestWeight item, float count)
	{
		// Если одна плантация, то сложность увеличивается пропорционально счетчику
		if (item.craftEntityCount < 2) 
		{
			return item.craftComplexity * count;
		}
		
		float usageCost = 2.0f;
		
		if (item.craftType == CraftComplexetyType.Factory) 
		{
			usageCost = instance.multyCraftFactory;
		} 
		else if (item.craftType == CraftComplexetyType.Plant) 
		{
			usageCost = instance.multyCraftPlant;
		} 
		else if (item.craftType == CraftComplexetyType.Pet) 
		{
			usageCost = instance.multyCraftPet;
		}
		
		// Если плантаций больше одной, то сложность рассчитывается по формуле
		return item.craftComplexity * Mathf.Max (1.0f, count / (1.0f + (item.craftEntityCount - 1) * usageCost));
	}

	/// <summary>
	/// Turns a complexity budget into a rounded count. With one line, the count is the budget
	/// divided by complexity. With more lines, the budget is divided by complexity / (1 + (lines -
	/// 1) * usageCost), which has a minimum of 1. Example: budget 100, complexity 20 and one line
	/// give 5.
	/// </summary>
	public static int ItemComplexityCount(ItemQuestWeight item, float complexity)
	{
		// Если одна плантация, то сложность увеличивается пропорционально счетчику
		float result = 0;
		
		if (item.craftEntityCount < 2) 
		{
			result = complexity / item.craftComplexity;
		} 
		else 
		{
			float usageCost = 2.0f;
			
			if (item.craftType == CraftComplexetyType.Factory) 
			{
				usageCost = instance.multyCraftFactory;
			} 
			else if (item.craftType == CraftComplexetyType.Plant) 
			{
				usageCost = instance.multyCraftPlant;
			} 
			else if (item.craftType == CraftComplexetyType.Pet) 
			{
				usageCost = instance.multyCraftPet;
			}
			
			// Если плантаций больше одной, то сложность рассчитывается по формуле
			result = complexity / Mathf.Max (1.0f, item.craftComplexity / (1.0f + (item.craftEntityCount - 1) * usageCost));
		}
		return Mathf.RoundToInt(result);
	}
	
	/// <summary>
	/// Filters the candidates for the kind, draws up to qcnt of them by weight into itemList, and
	/// removes everything now in itemList from questes, so later fills and the random top-up in
	/// makeNewQuest cannot repeat an item.
	/// </summary>
	private static void tryFill(List<ItemQuestType> questes, List<ItemQuestType> itemList, float goal, int qcnt, QuestComplexity checkType)
	{
		List<ItemQuestType> itemFill = new List<ItemQuestType> ();
		
		float perItemGoal = goal / qcnt;

		// Challenge keeps items the player holds too few of to cover 45% of the per-item goal and
		// that unlocked no more than 5 levels ago. Tutorial keeps items whose held stock already
		// covers the goal. Easy also accepts items whose held coin value reaches 75% of the goal
		// when their complexity is at most twice the level.
		if(checkType == QuestComplexity.Challenge) 
		{
			perItemGoal *= 0.45f;
			
			foreach(ItemQuestType item in questes)
			{
				ItemQuestWeight wItem = weightState[item.itemName];
				int pHaveItem = PlayerItems.itemCount(item.itemName);

				if (pHaveItem*wItem.craftComplexity <= perItemGoal
				    && (wItem.minLevel >= Player.instance.level - 5))
					itemFill.Add(item);
			}
		} 
		else if (checkType == QuestComplexity.Easy) 
		{
			foreach(ItemQuestType item in questes)
			{
				ItemQuestWeight wItem = weightState[item.itemName];
				int pHaveItem = PlayerItems.itemCount(item.itemName);

				if (pHaveItem*wItem.craftComplexity >= perItemGoal
				    || ((pHaveItem*item.coinReward >= perItemGoal*0.75f)
				    && (wItem.craftComplexity <= Player.instance.level * 2)))
					itemFill.Add(item);
			}
		} 
		else if (checkType == QuestComplexity.Tutorial) 
		{
			foreach(ItemQuestType item in questes)
			{
				ItemQuestWeight wItem = weightState[item.itemName];
				int pHaveItem = PlayerItems.itemCount(item.itemName);
				
				if (pHaveItem*wItem.craftComplexity >= perItemGoal)
					itemFill.Add(item);
			}
		}
		
		// Выбираем случайный список вещей из отфильтрованного списка
		itemList.AddRange(randomQuestItems (itemFill, qcnt));
		// Выкидываем эти вещи из возможных
		questes.RemoveAll(i => itemList.Contains(i));
	}
	
	/// <summary>
	/// Quests flagged onWay are refused. Otherwise the matching entry is removed, and the method
	/// reports whether it was found.
	/// </summary>
	public static bool delQuest(QuestType pQuest)
	{
		if (pQuest.onWay) 
		{
			return false;
		}
		
		for (int i=0;i<quests.Count;i++) 
		{
			if (pQuest == quests[i]) 
			{
				quests.RemoveAt(i);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// The return value is the total coin paid, summed from the coin rewards.
	/// </summary>
	public static int doneQuest(QuestType pQuest, GameObject obj)
	{
		int result = 0;
		
		foreach (QuestItem item in pQuest.rewardItems) 
		{
			if(item.itemName == "coin") result += item.count;
			PlayerItems.AddItem(item.itemName, item.count, obj);
		}

		// Дополнительный подарок за выполнение квеста
		string gift = getBonusItem (EntityTypes.CAR);
		if(!string.IsNullOrEmpty(gift))
			PlayerItems.AddItem (gift, 1, obj, false, false);
		
		// onWay must be cleared first, because delQuest refuses quests that still carry it. The
		// refill then runs without a cooldown.
		pQuest.onWay = false;
		delQuest(pQuest);
		fillQuests();
		
		return result;
	}
	
	/// <summary>
	/// A non-empty saved list replaces the current quests; an empty or missing one falls back to
	/// prepareQuests. In both cases completion is rechecked and the car restores its awake quest.
	/// </summary>
	public static void Unserialize()
	{
        JSONObject json = string.IsNullOrEmpty(serializedQuests) ? null : new JSONObject(serializedQuests);
		if (json != null && json.list.Count > 0)
		{
			quests.Clear ();
			
			foreach(JSONObject qItem in json.list)
			{
				quests.Add(new QuestType(qItem));
			}
		}
		else
		{
			prepareQuests();
		}
		
		instance.checkQuestsDone();
		
		GUID.instance.Car.initAwakeQuest ();
	}

	public static string Serialize(bool rebuild=false)
	{
		// The cache is rebuilt only on request or when it is empty, so callers must pass rebuild
		// after changing quests.
		if (rebuild || serializedQuests == string.Empty)
		{
			JSONObject json = new JSONObject(JSONObject.Type.ARRAY);
			if(quests == null) return string.Empty;
			
			foreach(QuestType q in quests)
			{
				json.Add(q.serialize(false));
			}
			serializedQuests = json.print();
		}
		
		return serializedQuests;
	}
	
	/// <summary>
	/// Returns the first quest flagged onWay, or null if there is none.
	/// </summary>
	public static QuestType getAwakeQuest()
	{
		foreach (QuestType q in quests) 
		{
			if (q.onWay) return q;
		}
		return null;
	}
	
}
