/*
 * Runs a timed spawner for clickable objects placed next to trees and saves its counters as JSON.
 * Every ten seconds Update adds generations to each configured Clicker in its player-level window,
 * resets a series when its end time passes, and starts a makeClickers coroutine that spawns
 * objects until that clicker's tracked objects match currentCount. Click lowers the count and
 * stops tracking the object. The static changed flag makes Serialize re-encode instead of
 * returning the cached string, and UnSerialize clears it. The static methods read the instance set
 * in Awake, so they must not run before it.
 */
using UnityEngine;
using System;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class ClickerQuest : MonoBehaviour {
    public Clicker[] clickers;
    private static ClickerQuest instance;
    /// <summary>
    /// Seconds left until the next pass; starting at zero makes the first allowed frame run one.
    /// </summary>
    private float tm = 0;
    [Tooltip("Максимальный уровень до которого скрипт активен")]
    public int maxActivaLevel = 8;
    /// <summary>
    /// Spawned objects of every clicker in one list, shared by makeClickers, Click and
    /// DestroyClickers.
    /// </summary>
    private static List<EntityClicker> clickerObjects = new List<EntityClicker>();
    private static bool changed = false;

    private static string serialized = string.Empty;

	private void Awake(){
        instance = this;
	}
    
    public static string Serialize(bool remake = false) {
        // Nothing clears changed here, so after a change every call encodes again until
        // UnSerialize runs.
        if (string.IsNullOrEmpty(serialized) || remake || changed) {
            JsonObject data = new JsonObject();
            foreach (Clicker clicker in instance.clickers) {
                data.Add(clicker.name, clicker.Serialized);
            }
            serialized = Json.encode(data);
        }
        return serialized;
    }

	public static void UnSerialize(string pData){
        serialized = pData;
        changed = false;
        // An empty pData loads no clicker, so each keeps its current counters.
        if (!string.IsNullOrEmpty(serialized)) {
            JsonObject data = (JsonObject)Json.decode(serialized);
            foreach (Clicker clicker in instance.clickers) {
                // A clicker missing from the data, or data that did not decode to an object, gets
                // Load(null).
                if (data != null && data.ContainsKey(clicker.name)) {
                    clicker.Load((JsonObject)data[clicker.name]);
                } else {
                    clicker.Load(null);
                }
            }
        }
	}

	private void Update () {
        if (!Profile.loaded || Traning.Active || !Profile.MyFarm) {
            return;
        } 
        // With tm at 3 and a frame of 0.5 s, tm becomes 2.5 and the pass waits.
        tm -= Time.deltaTime;
        if (tm > 0) {
            return;
        }
        tm = 10;
        // Above maxActivaLevel the component turns itself off and no more passes run.
        if (Player.instance.level > maxActivaLevel) {
            this.enabled = false;
            return;
        }

        foreach (Clicker clicker in clickers) {
            // A nextSerDate of zero means no series is running, so only a started series that has
            // ended resets.
            if (clicker.nextSerDate > 0 && clicker.nextSerDate < Clocks.time) {
                clicker.generatedCount = 0;
                clicker.currentCount = 0;
                clicker.nextSerDate = 0;
            }
            if (clicker.playerLevelMin <= Player.instance.level && clicker.playerLevelMax > Player.instance.level &&
                (clicker.generatedCount < clicker.maxCountInSeries && clicker.currentCount < clicker.oneTimeCount)) {

                // Catches up on missed generations: with nextGenDate 1000, regenerateTime 600 and
                // time 2500, it adds three (1600, 2200, 2800) unless a cap stops it first.
                while (clicker.nextGenDate < Clocks.time) {
                    // The first generation starts a series of seriesTime hours (0: endless).
                    if (clicker.generatedCount == 0 && clicker.seriesTime > 0)
                        clicker.nextSerDate = Clocks.time + clicker.seriesTime * 3600L;
                    clicker.nextGenDate += clicker.regenerateTime;
                    clicker.generatedCount++;
                    clicker.currentCount++;
                    if (clicker.currentCount >= clicker.oneTimeCount || clicker.generatedCount >= clicker.maxCountInSeries) {
                        // Once a cap is reached the next date moves past the current time, which
                        // ends the loop.
                        clicker.nextGenDate = Clocks.time + clicker.regenerateTime;
                    }
                    changed = true;
                }
            }

            // Runs for each clicker, in or out of its level window; the coroutine only spawns up
            // to currentCount.
            StartCoroutine(makeClickers(clicker));
        }
	}

    private IEnumerator makeClickers(Clicker pClicker) {
        // The tree list is taken once, before the yield, and reused for every spawn in this run.
        List<EntityGarbage> trees = PlayerEntities.GetEntities<EntityGarbage>(EntityTypes.TREE);
        yield return null;
        // With every tree cleared there is nowhere to put a clicker.
        if (trees.Count == 0) {
            yield break;
        }
        // clickerObjects holds spawned objects from every clicker; only this clicker's own are
        // compared against its count.
        while (clickerObjects.FindAll(c => c.myClicker == pClicker).Count < pClicker.currentCount) {
            int treeIndex = 0;
            float maxRad = 1.0f;
            treeIndex = UnityEngine.Random.Range(0, trees.Count);
            // Starts at 1.0 and grows by 0.5 per frame; a tree 3.0 units from the desk building is
            // accepted only once maxRad reaches 3.0, after four misses.
            while (Vector3.Magnitude(DeskBuilding.instance.transform.position - trees[treeIndex].transform.position) > maxRad) {
                treeIndex = UnityEngine.Random.Range(0, trees.Count);
                maxRad += 0.5f; //Если рядом с деревом построено что-то большое, то он не вставится, будем увеличивать радиус в поиске дальше вглубь
                yield return null;
            } 
            EntityClicker clicker = Instantiate(pClicker.entity) as EntityClicker;
            clicker.transform.position = trees[treeIndex].transform.position + new Vector3(0, 0.5f, 0);
            clicker.setpoint(clicker.transform.position);
            clicker.transform.localScale = Vector3.one;
            clicker.myClicker = pClicker;
            clicker.name = pClicker.entity.name;
            // Tracking the new object raises this clicker's count, which ends the outer loop once
            // it equals currentCount.
            clickerObjects.Add(clicker);
        }
    }

    public static void Click(EntityClicker pClicker) {
        // The count never drops below zero, even on a click with none left.
        if (pClicker.myClicker.currentCount > 0) {
            pClicker.myClicker.currentCount--;
        }

        // Dropping the object together with a lowered count keeps makeClickers from spawning a
        // replacement.
        clickerObjects.Remove(pClicker);
        changed = true;
    }

    public static void DestroyClickers() {
        // Counters stay as they are, so the next pass spawns objects again up to currentCount
        // while the component is enabled.
        while (clickerObjects.Count > 0) {
            Destroy(clickerObjects[0].gameObject);
            clickerObjects.RemoveAt(0);
        }
    }
}
