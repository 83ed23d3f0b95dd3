/*
 * Shows or hides scene mobs by player level and by how many are already on screen, and stores
 * their parameters as a JSON array. Find collects every EntityMOB under the scene, applies saved
 * parameters from serializedMobs to each by name, then checks it. Level-ups and state changes
 * re-check every mob, so mobs must be filled by Find first. At most two other active mobs that are
 * not moving back may be out before a hidden one starts.
 */
using UnityEngine;

public class Mobs : MonoBehaviour {
    public static Mobs instance;
    public static EntityMOB[] mobs;

    public static string serializedMobs;

    public static bool needReSerialize;

    public static int whoNow;

    void Awake() {
        instance = this;
        Player.LevelUpEvent += levelUpEvent;
    }

    private static void checkMob(EntityMOB mob) {
        if (mob != null && mob.gameObject != null) {
            if (mob.gameObject.activeSelf) {
                // An active mob below its level goes away; an active one at or above its level is
                // left alone.
                if (Player.instance.level < mob.minLevel) {
                    mob.gameObject.SetActive(false);
                }
            } else {
                if (Player.instance.level >= mob.minLevel && canIStart(mob)) {
                    mob.gameObject.SetActive(true);
                    // Every mob that becomes active begins at its "start" state.
                    mob.ChangeState("start");
                }            
            }
        }
    }

    public static void stateChanged (EntityMOB pMob) {
        // A mob that reports the "start" state is hidden before all mobs are re-checked.
        if (pMob.currentState.name == "start") {
            pMob.gameObject.SetActive(false);
        }
        Mobs.levelUpEvent();
    }

    public static bool canIStart(EntityMOB pMob) {
        int visible = 0;
        foreach (EntityMOB mob in mobs) {
            // Mobs with no current state, or moving back, do not count as visible.
            if (mob != pMob && mob.gameObject.activeSelf && mob.currentState != null && mob.currentState.AutoChangeType != changeViewType.MOVINGBACK) {
                visible++;
            }
        }
        // Two other visible mobs give 2, so the answer is false; one gives true.
        return (visible < 2);
    }

    public static void levelUpEvent() {
        foreach (EntityMOB mob in mobs) {
            Mobs.checkMob(mob);
        }
    }

    public static void Find() {
        mobs = Scene.instance.GetComponentsInChildren<EntityMOB>(true);
        foreach (EntityMOB mob in mobs) {
            Mobs.addMob(mob);
         }
    }

    private static void addMob(EntityMOB mob) {
        // The saved string is parsed again for every mob passed in.
        if (serializedMobs != null && serializedMobs != string.Empty) {
            JSONObject json = new JSONObject(serializedMobs);
            //Узнаем какой мобик
            foreach (JSONObject currMob in json.list) {
                // Each entry whose "asset" equals the mob's name is loaded in order, so the last
                // match wins.
                if (currMob != null && currMob.HasField("asset") && mob.name == currMob.GetField("asset").str) {
                    mob.LoadParameters(currMob);
                }
            }
        }
        checkMob(mob);
    }

    public static EntityMOB getMob(string pName) {
        foreach (EntityMOB mob in mobs) {
            if (mob.name == pName) {
                return mob;
            }
        }

        return null;
    }

    public static void Unserialize() {
    }

    /// <summary>
    /// The mobs' saved parameters as the array addMob reads, matched by "asset".
    /// </summary>
    public static string Serialize(bool rebuild) {
        // Before Find has run, the last saved string is returned unchanged.
        if (mobs == null) {
            return serializedMobs;
        }
        JSONObject ret = new JSONObject(JSONObject.Type.ARRAY);
        foreach (EntityMOB mob in mobs) {
            ret.Add(mob.Serialize());
        }
        serializedMobs = ret.print();
        return serializedMobs;
    }
}
