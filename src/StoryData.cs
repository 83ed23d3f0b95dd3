/*
 * Inspector-editable story quest data. Each quest holds its requested items, rewards, unlock level
 * and parent quests, and checks its own completion and progress against the player's farm
 * entities, town sections or inventory. isComplete works as a latched flag: once checkDone sees
 * the goal met it stores 1, and later calls return true without rechecking. A negative value marks
 * a quest that will not be done.
 */
using UnityEngine;

[System.Serializable]
public class StoryItem{
	public string name;
	public string target;
	public int count;
}


[System.Serializable]
public class StoryQuest{
	public string name;
	public int isComplete;
	[Sprite]
	public string questgiver;
	public StoryQuestType myType;
	public StoryQuestPriority priority;
	public StoryItem[] request;
	public ItemPrice[] reward;
	public int level;
	[Quest]
	public string[] parents;

	[HideInInspector]
	public bool seen;
	[HideInInspector]
	public bool progress;

	/// <summary>
	/// Returns 3 for done, 2 for unseen, 1 for in progress and 0 otherwise. A done quest reports 3
	/// even if it was never seen.
	/// </summary>
	public int getState(){
		if(checkDone()) return 3;
		if(!seen) return 2;
		if(progress) return 1;
		return 0;
	}
	
	public bool checkDone(){
		// Outside the player's own farm, nothing counts as done.
		if(!Profile.MyFarm) return false;
		if(isComplete != 0) return true;
		if(myType == StoryQuestType.ENTITY){
			EntityBase[] entity = PlayerEntities.getEnteties(request[0].name);
			int count = (entity == null)? 0 : entity.Length;
			if(count >= request[0].count){
				isComplete = 1;
				return true;
			} else {
				return false;
			}
		}
		
		// Counts the entities returned for request[0].name whose name equals the target, or, for a
		// tree or bush target, contains it ignoring case. Entities with a shop item attached are
		// skipped.
		if(myType == StoryQuestType.STATE){
			int count = 0;
			EntityBase[] entity = PlayerEntities.getEnteties(string.Empty, request[0].name);
			if (entity != null) {
				foreach (EntityBase e in entity) {
					if (e.name == request[0].target || 
					    ((request[0].target.ToLower() == "tree" || request[0].target.ToLower() == "bush") 
					 && e.name.ToLower().Contains(request[0].target.ToLower()))) {
						if (e.shopItem == null)
							count++;
					}
				}
			}
			
			if(count >= request[0].count){
				isComplete = 1;
				return true;
			} else {
				return false;
			}
		}

		if(myType == StoryQuestType.TOWNSTATE){
			EntityBase[] entity = Sections.getEnteties (request[0].target, request[0].name);
			int count = (entity == null)? 0 : entity.Length;
			if(count >= request[0].count){
				isComplete = 1;
				return true;
			} else {
				return false;
			}
		}

		// Every listed item must be held at its count at the same time; a single short item fails
		// the whole check.
		if(myType == StoryQuestType.GETITEM || myType == StoryQuestType.SPENDITEM){
			for(int i=0; i<request.Length; i++){
				if(PlayerItems.itemCount(request[i].name) < request[i].count){
					return false;
				}
			}
			isComplete = 1;
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Returns a raw count for progress display, or -1 when off the farm, when already complete, or
	/// for a type without a counter. Item types sum all listed items, and SPEEDUP reports
	/// isComplete itself.
	/// </summary>
	public int checkProgress(){
		if(!Profile.MyFarm) return -1;
		if(isComplete != 0) return -1;

		if(myType == StoryQuestType.ENTITY){
			EntityBase[] entity = PlayerEntities.getEnteties(request[0].name);
			int count = (entity == null)? 0 : entity.Length;
			return count;
		}
		
		if(myType == StoryQuestType.STATE){
			int count = 0;
			EntityBase[] entity = PlayerEntities.getEnteties(string.Empty, request[0].name);
			if (entity != null) {
				foreach (EntityBase e in entity) {
					if (e.name == request[0].target || 
					    ((request[0].target.ToLower() == "tree" || request[0].target.ToLower() == "bush") 
					 && e.name.ToLower().Contains(request[0].target.ToLower()))) {
						count++;
					}
				}
			}
			return count;
		}
		
		if(myType == StoryQuestType.GETITEM || myType == StoryQuestType.SPENDITEM){
			int count = 0;
			for(int i=0; i<request.Length; i++){
				count += PlayerItems.itemCount(request[i].name);
			}
			return count;
		}

		if(myType == StoryQuestType.SPEEDUP){
			return isComplete;
		}

		return -1;
	}

	/// <summary>
	/// Returns false if any listed parent found in StoryList has isComplete of 0 or above. Parents
	/// missing from StoryList are ignored.
	/// </summary>
	public bool checkActive(){
		if(isComplete < 0) return false; // Won't be accomplished
		if(Player.instance.level < level) return false;
		for(int i=0; i<parents.Length; i++){
			if(StoryList.instance.Quests.ContainsKey(parents[i]) 
			   && StoryList.instance.Quests[parents[i]].isComplete >= 0)
				return false;
		}
		return true;
	}

	/// <summary>
	/// STATE uses the target prefab's state icon, falling back to the state name when the icon is
	/// empty. TOWNSTATE uses the target, and other types use the item name.
	/// </summary>
	public string getIcon(int index)
	{
		if (myType == StoryQuestType.STATE) {
			EntityStateType state = Entities.GetEntityPrefab (request [index].target).GetComponent<EntityBase> ().GetStateByName (request [index].name);
			if (state.iconName != string.Empty)
				return state.iconName;
			else
				return request [index].name;
		}
		
		if (myType == StoryQuestType.TOWNSTATE) {
			return request [index].target;
		}

		return request [index].name;
	}
}
