/*
 * Sets the draw order of the background objects and shows a smoke object whose frame follows how
 * many thresholds in TheMap.terrLevels the player's level has reached.
 */
using UnityEngine;

public class BGObjects : MonoBehaviour
{
    public GameObject[] GameObjects;
    public GameObject Smoke;
    public static BGObjects instance;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Sort();
        resetSmoke();
    }

    void Sort()
    {
        int Depth = 00;
        foreach (GameObject gameObj in GameObjects)
        {
            // Each object's queue is its array index, so later entries draw over earlier ones.
            gameObj.renderer.material.renderQueue = Depth;
            Depth++;
        }
        // At 7000 the smoke draws after every indexed background object.
        if (Smoke) Smoke.renderer.sharedMaterial.renderQueue = 7000;

        if (Player.instance != null)
            resetSmoke();
    }

    public static void resetSmoke()
    {
        // Does nothing until Awake has set instance and the player is there.
        if (instance == null || Player.instance == null) return;
        
        int i = 0;
        // Counts entries until the first one above the player's level. With terrLevels {5, 10, 20}
        // and level 12, i ends at 2.
        for (; i < TheMap.terrLevels.Length && TheMap.terrLevels[i] <= Player.instance.level; i++) ;

        // When no threshold is above the level, the smoke is hidden.
        if (i >= TheMap.terrLevels.Length)
        {
            if (instance.Smoke != null)
                instance.Smoke.SetActive(false);
            return;
        }

        if (instance.Smoke != null)
        {
            if (!instance.Smoke.activeSelf)
                instance.Smoke.SetActive(true);

            StaticMovieClipBehaviour smoke = instance.Smoke.GetComponent<StaticMovieClipBehaviour>();
            // Frames are one-based here, so i = 2 stops on frame 3.
            smoke.gotoAndStopFrame = i + 1;
            smoke.Awake();
        }

    }
}
