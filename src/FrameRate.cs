/*
 * Turns off vertical sync and caps rendering at 60 frames per second.
 */
using UnityEngine;

public class FrameRate : MonoBehaviour
{
    void Awake()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }
}
