using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HORecipe {
	public ItemPrice[] ingridients;
	public string name;
}

/// <summary>
/// Drives one hidden-object round. timeStatus encodes state: negative is the end time of an active
/// round, positive is when the next round may start, zero means no round.
/// </summary>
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
	/// Cooldown between rounds in seconds (86400 is one day); timeActive is how long a round stays
	/// open.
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
		// The container shows only while a round is active (timeStatus negative) and the interface
		// is enabled.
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
		// Clears timeStatus to zero, so every branch below must set it again.
		destroyHObjects();
		FlowersProcessor.killAll();
		if (Profile.MyFarm && Traning.isEnabled(EnableAction.HIDDEN_GEN)) {
		    if (doLoad && SerializedData!=String.Empty) {
		        JSONObject o=new JSONObject(SerializedData);
		        if (o.HasField("no")) { 
					currentRecipe = (int)o.GetField("no").n;
					long.TryParse(o.GetField("time").str, out timeStatus);
					// A saved time of zero, or one that fails to parse, means no round; drop the
					// save and start fresh.
					if (timeStatus == 0) {
						SerializedData = string.Empty;
						reGenerate(false);
						return;
					}
					// Out-of-range indexes fall back to recipe 0; index 0 itself also passes
					// through here as 0.
					if (currentRecipe < 1 || currentRecipe >= recipes.Length) currentRecipe = 0;
					HORecipe h=recipes[currentRecipe];
					if (o.HasField("hint")) hintCount = (int)o.GetField("hint").n;
					else hintCount = 0;
					foreach (ItemPrice it in h.ingridients) {
						// Saved JSON stores only found items as fields, so field presence marks an
						// ingredient as found.
						it.count = o.HasField(it.typeName)?1:0;
					}
		        } else {
					reGenerate();
		            return;
				}
		    } else {
		        // Advances to the next recipe and wraps to 0, so from the initial -1 the first
		        // round uses recipe 0.
		        if (++currentRecipe >= recipes.Length) currentRecipe = 0;
				// Stored negated: with time 1000 and timeActive 150, timeStatus is -1150, so the
				// round ends at time 1150.
				timeStatus = (-Clocks.time)-timeActive;
				hintCount = 0;
				if (pDef) {
						// Trims recipe 0 to its first three ingredients; this assumes it has at
						// least three and changes the shared array for later rounds.
						ItemPrice[] it=new ItemPrice[3];
						for (int i=0;i<it.Length;++i) {
							it[i]=recipes[0].ingridients[i];
						}
						recipes[0].ingridients = it;
				}
			}
			serialize(true);
			if (timeStatus < 0) createHObjects();
			FlowersProcessor.instance.generate();
		}
	}

	private void createHObjects() {
		HORecipe hOrecipe = recipes[currentRecipe];
		Vector3 pnt;
		int ctr=0;
		foreach (ItemPrice i in hOrecipe.ingridients) {
			if (i.count == 0) {
				if (defaultGen) {
				    // Default generation uses fixed spots for the first four items; every later
				    // item shares the fifth spot.
				    switch (ctr++) {
				        case 0:
				            pnt = new Vector3(7.5f, 0, -0.9f);break;
				        case 1:
				            pnt = new Vector3(1.75f, 0, -1.0f);break;
				        case 2:
				            pnt = new Vector3(11.0f, 0, -1.0f);break;
				        case 3:
				            pnt = new Vector3(0.75f, 0, 12.25f);break;
				        default:
				            pnt = new Vector3(4.75f, 0, 12.25f);break;
				    }
				} else
					pnt = TheMap.FindRandomFreePlace(2, 2);
				GameObject g = GameObject.Instantiate(HOPrefab.gameObject) as GameObject;
				g.transform.parent = gameObject.transform;
				g.name = g.name.Replace("(Clone)", string.Empty);
				g.transform.position = pnt;
				hiddenGameObject hg = g.GetComponent<hiddenGameObject>();
				hg.spriteName = i.typeName;
				g.GetComponent<MapObject>().normalize();
				HObjects.Add(hg);
			}
		}
		// Fixed spots apply to one generation only.
		defaultGen = false;
		container.gameObject.SetActive(true);
		container.Init(hOrecipe);
		doShowInterface();
	}

	private void destroyHObjects() {
		container.gameObject.SetActive(false);
		timeStatus = 0;
		foreach (hiddenGameObject h in HObjects)
			DestroyImmediate(h.gameObject);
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
					timeStatus = Clocks.time + timeDelay;
					serialize(true);
				}
			}
		}
}

	/// <summary>
	/// Returns the cached JSON unless pNow is set or nothing is cached yet; needs instance to be
	/// set.
	/// </summary>
	public static string serialize(bool pNow) {
		if (pNow || SerializedData == String.Empty) {

			JSONObject o = new JSONObject(JSONObject.Type.OBJECT);
			if (instance.currentRecipe >= 0) {
				HORecipe h = instance.recipes[instance.currentRecipe];
				foreach (ItemPrice it in h.ingridients)
				if (it.count != 0) o.AddField(it.typeName, 1);
			}
			o.AddField("no", instance.currentRecipe);
			// Time is written as a string, which is why loading parses it with long.TryParse.
			o.AddField("time", timeStatus.ToString());
			if (hintCount > 0) o.AddField("hint", hintCount);
			SerializedData = o.print();
		}
		return SerializedData;
	}

	public void hitTo(hiddenGameObject ho) {
		HORecipe h = recipes[currentRecipe];
		// Recounts from 1, adding one for each other ingredient already found; this overwrites any
		// hint purchases counted so far.
		hintCount = 1;
		for (int i = 0; i < h.ingridients.Length; ++i) {
			if (h.ingridients[i].typeName == ho.spriteName) h.ingridients[i].count = 1;
			else if (h.ingridients[i].count == 1) hintCount++;
		}
		serialize(true);
		container.Init(h);
		HObjects.Remove(ho);

	}

	public void reInit() {
		HORecipe h = recipes[currentRecipe];
		container.Init(h);
	}

	public static hiddenGameObject getHidden(string pName) {
		foreach (hiddenGameObject h in HObjects) {
			if (h.spriteName==pName) return h; 
		}
		return null;
	}

	public static hiddenGameObject getFirstHidden() {
		if (HObjects.Count > 0) return HObjects[0];
		return null;
	}

	public static HoButtonScript getUnfoundButton() {
        HORecipe h = instance.recipes[instance.currentRecipe];
        for (int i = 0; i < h.ingridients.Length; ++i) {
            // Offset by one: hoButtons[0] is not tied to an ingredient.
            if (h.ingridients[i].count == 0) return instance.container.hoButtons[i + 1];
		}
		return null;
	}

	public void doRewart() {
		HORecipe h = recipes[currentRecipe];
		GameObject from = null;
		if (HObjects.Count > 0) from = HObjects[0].gameObject;
		PlayerItems.AddItem(h.name, 1, from, false, true);
		// Starts the cooldown, which also hides the interface because timeStatus is now positive.
		timeStatus = Clocks.time + timeDelay;
		doShowInterface();
		for (int i = 0; i < h.ingridients.Length; ++i) h.ingridients[i].count = 0;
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
				Vector3 sp=hit.point;
				if (HObjects!=null && HObjects.Count>0) {
					foreach(hiddenGameObject o in HObjects) {
						// Squared distance, so this is a hit radius of about 0.59 world units.
						if (Vector3.SqrMagnitude(o.gameObject.transform.position-sp)<0.35f) {
                            instance.hitTo(o);
                            o.kill();
                            return true;
						}
					}
				}
				// When no hidden object is close enough, the click goes to flowers.
				return FlowersProcessor.hit(sp);
			}
		}
		return false;
	}

}
