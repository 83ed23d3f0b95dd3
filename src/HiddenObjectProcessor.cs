/*
 * Runs a timed hidden-object round on the player's own farm. reGenerate picks the next recipe or
 * restores one from SerializedData, spawns a hidden object for each unfound ingredient and shows
 * the container. timeStatus encodes the phase: negative means a round is active until -timeStatus,
 * positive means a cooldown until that time, and zero means nothing is scheduled. Update moves
 * between these phases. hitTo marks ingredients as found, doRewart grants the recipe item and
 * starts the cooldown, and serialize stores the recipe index, found ingredients, time and hint
 * count after each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// An ingredient's count is 1 once it has been found and 0 while it is still hidden; name is the
/// item granted on completion.
/// </summary>
[Serializable]
public class HORecipe {
	public ItemPrice[] ingridients;
	public string name;
}

public class HiddenObjectProcessor : MonoBehaviour
{

	public static long timeStatus = 0;
	public static List<hiddenGameObject> HObjects = new List<hiddenGameObject>();
	public HORecipe[] recipes;
	public static string SerializedData;
	public static HiddenObjectProcessor instance;
	public  hiddenGameObject HOPrefab;
	public  HOContainer container;
	public static int hintCount;

	private bool interfaceEnabled=false;
	/// <summary>
	/// Cooldown length added to Clocks.time when a round times out or is rewarded; timeActive is
	/// the round length.
	/// </summary>
	private static int timeDelay = 86400;
	private static int timeActive = 150;
	private int currentRecipe = -1;
	private	bool defaultGen=false;
	private static List<string> myPlaces;

	void Awake() {
		instance = this;
	}

	private void doShowInterface() {
		// The panel is visible only while it is requested and a round is active.
		if (interfaceEnabled && timeStatus < 0) {
		    if (!container.gameObject.activeSelf) {
				container.gameObject.SetActive(true);
            }
		} else {
		    if (container.gameObject.activeSelf) {
		        container.gameObject.SetActive(false);
		    }
		}
	}

	public void Hide() {
		interfaceEnabled = false;
		doShowInterface();
	}

	public void Show() {
		interfaceEnabled = true;
		doShowInterface();
	}


	public void reGenerate(bool doLoad=false, bool pDef=false) {
		defaultGen = pDef;
		destroyHObjects();
		FlowersProcessor.killAll();
		if (Profile.MyFarm && Traning.isEnabled(EnableAction.HIDDEN_GEN)) {
		    // When restoring, a saved time of 0 or a record without "no" is discarded, and a fresh
		    // round is generated instead.
		    if (doLoad && SerializedData!=String.Empty) {
		        JSONObject data=new JSONObject(SerializedData);
		        if (data.HasField("no")) { 
					currentRecipe = (int)data.GetField("no").n;
					long.TryParse(data.GetField("time").str, out timeStatus);
					if (timeStatus == 0) {
						SerializedData = string.Empty;
						reGenerate(false);
						return;
					}
					// Out-of-range indexes fall back to the first recipe.
					if (currentRecipe < 1 || currentRecipe >= recipes.Length) currentRecipe = 0;
					HORecipe recipe=recipes[currentRecipe];
					if (data.HasField("hint")) hintCount = (int)data.GetField("hint").n;
					else hintCount = 0;
					foreach (ItemPrice it in recipe.ingridients) {
						// Found state is stored as the mere presence of the ingredient's name as a
						// key.
						it.count = data.HasField(it.typeName)?1:0;
					}
		        } else {
					reGenerate();
		            return;
				}
		    } else {
		        // Advances to the next recipe and wraps to 0; from the initial -1, the first round
		        // uses recipe 0.
		        if (++currentRecipe >= recipes.Length) currentRecipe = 0;
				// Stored negated so that -timeStatus is the end time; for example, Clocks.time
				// 1000 with timeActive 150 gives -1150.
				timeStatus = (-Clocks.time)-timeActive;
				hintCount = 0;
				if (pDef) {
						// Trims recipe 0 to its first three ingredients and replaces the stored
						// array, so later rounds with recipe 0 also use three; the recipe needs at
						// least three ingredients.
						ItemPrice[] firstThree=new ItemPrice[3];
						for (int i=0;i<firstThree.Length;++i) {
							firstThree[i]=recipes[0].ingridients[i];
						}
						recipes[0].ingridients = firstThree;
				}
			}
			serialize(true);
			// A restored cooldown spawns nothing; Update regenerates when it expires.
			if (timeStatus < 0) createHObjects();
			FlowersProcessor.instance.generate();
		}
	}

	private void createHObjects() {
		HORecipe recipe = recipes[currentRecipe];
		Vector3 spot;
		int spotIndex=0;
		foreach (ItemPrice i in recipe.ingridients) {
			if (i.count == 0) {
				// Default placement uses fixed spots in order, and every ingredient after the
				// fourth shares the last spot.
				if (defaultGen) {
				    switch (spotIndex++) {
				        case 0:
				            spot = new Vector3(7.5f, 0, -0.9f);break;
				        case 1:
				            spot = new Vector3(1.75f, 0, -1.0f);break;
				        case 2:
				            spot = new Vector3(11.0f, 0, -1.0f);break;
				        case 3:
				            spot = new Vector3(0.75f, 0, 12.25f);break;
				        default:
				            spot = new Vector3(4.75f, 0, 12.25f);break;
				    }
				} else
					spot = TheMap.FindRandomFreePlace(2, 2);
				GameObject spawned = GameObject.Instantiate(HOPrefab.gameObject) as GameObject;
				spawned.transform.parent = gameObject.transform;
				spawned.name = spawned.name.Replace("(Clone)", string.Empty);
				spawned.transform.position = spot;
				hiddenGameObject hidden = spawned.GetComponent<hiddenGameObject>();
				hidden.spriteName = i.typeName;
				spawned.GetComponent<MapObject>().normalize();
				HObjects.Add(hidden);
			}
		}
		// Default placement applies only once; the next generation is random unless it is
		// requested again.
		defaultGen = false;
		container.gameObject.SetActive(true);
		container.Init(recipe);
		doShowInterface();
	}

	private void destroyHObjects() {
		container.gameObject.SetActive(false);
		// Clearing timeStatus stops Update until a new phase is set.
		timeStatus = 0;
		foreach (hiddenGameObject hidden in HObjects)
			DestroyImmediate(hidden.gameObject);
		HObjects.Clear();
		
	}
	
	void Update() {
		if (timeStatus != 0) {
			if (timeStatus > 0) {
				if (Clocks.time > timeStatus) {
					reGenerate();
				}
			}
			else if (timeStatus < 0) {
				// Round timed out: clear progress, start the cooldown, and save it.
				if (Clocks.time > (-timeStatus)) {
					if (currentRecipe >= 0 && recipes.Length > currentRecipe) for (int i = 0; i < recipes[currentRecipe].ingridients.Length; ++i) recipes[currentRecipe].ingridients[i].count = 0;
					hintCount = 0;
					destroyHObjects();
					// For example, a round ending at time 2000 starts a cooldown that lasts until
					// 2000 plus timeDelay.
					timeStatus = Clocks.time + timeDelay;
					serialize(true);
				}
			}
		}
}

	public static string serialize(bool pNow) {
		// Rebuilt only when forced or when the stored string is empty; otherwise the cached string
		// is returned.
		if (pNow || SerializedData == String.Empty) {

			JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
			if (instance.currentRecipe >= 0) {
				HORecipe recipe = instance.recipes[instance.currentRecipe];
				foreach (ItemPrice it in recipe.ingridients)
				if (it.count != 0) data.AddField(it.typeName, 1);
			}
			data.AddField("no", instance.currentRecipe);
			// Time is saved as a string and parsed back with long.TryParse.
			data.AddField("time", timeStatus.ToString());
			if (hintCount > 0) data.AddField("hint", hintCount);
			SerializedData = data.print();
		}
		return SerializedData;
	}

	public void hitTo(hiddenGameObject ho) {
		HORecipe recipe = recipes[currentRecipe];
		// hintCount ends as 1 plus the number of other ingredients already found; for example,
		// with two found before this hit it becomes 3.
		hintCount = 1;
		for (int i = 0; i < recipe.ingridients.Length; ++i) {
			if (recipe.ingridients[i].typeName == ho.spriteName) recipe.ingridients[i].count = 1;
			else if (recipe.ingridients[i].count == 1) hintCount++;
		}
		serialize(true);
		container.Init(recipe);
		// Only removes the object from the list; callers destroy it through kill.
		HObjects.Remove(ho);

	}

	public void reInit() {
		HORecipe recipe = recipes[currentRecipe];
		container.Init(recipe);
	}

	public static hiddenGameObject getHidden(string pName) {
		foreach (hiddenGameObject hidden in HObjects) {
			if (hidden.spriteName==pName) return hidden; 
		}
		return null;
	}

	public static hiddenGameObject getFirstHidden() {
		if (HObjects.Count > 0) return HObjects[0];
		return null;
	}

	public static HoButtonScript getUnfoundButton() {
        HORecipe recipe = instance.recipes[instance.currentRecipe];
        for (int i = 0; i < recipe.ingridients.Length; ++i) {
            // Ingredient i maps to hoButtons[i + 1], so slot 0 is never returned here.
            if (recipe.ingridients[i].count == 0) return instance.container.hoButtons[i + 1];
		}
		return null;
	}

	public void doRewart() {
		HORecipe recipe = recipes[currentRecipe];
		GameObject from = null;
		// The reward item visually comes from the first remaining hidden object, or from nowhere
		// if none is left.
		if (HObjects.Count > 0) from = HObjects[0].gameObject;
		PlayerItems.AddItem(recipe.name, 1, from, false, true);
		timeStatus = Clocks.time + timeDelay;
		doShowInterface();
		for (int i = 0; i < recipe.ingridients.Length; ++i) recipe.ingridients[i].count = 0;
		hintCount = 0;
		serialize(true);
	}
	/// <summary>
	/// Hits the hidden at mouse position.
	/// </summary>
	public static bool hit()	{
		if (Traning.isEnabled(EnableAction.HIDDEN_HIT)) {
			Ray ray= Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100, Control.instance.groundMask)) {
				Vector3 point=hit.point;
				if (HObjects!=null && HObjects.Count>0) {
					foreach(hiddenGameObject hidden in HObjects) {
						// A squared distance under 0.35, about 0.59 units, counts as a hit, and
						// the first match in the list wins.
						if (Vector3.SqrMagnitude(hidden.gameObject.transform.position-point)<0.35f) {
                            instance.hitTo(hidden);
                            hidden.kill();
                            return true;
						}
					}
				}
				// Ground hits that find no hidden object are passed on to the flowers.
				return FlowersProcessor.hit(point);
			}
		}
		return false;
	}

}
