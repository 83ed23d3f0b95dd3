using System;

/// <summary>
/// Serializable data holder with no logic; it groups its settings with an array of PercentView
/// entries.
/// </summary>
[Serializable]
public class SituationView
{
    public string name;
    public AnimationType animation;
    /// <summary>
    /// Starts as DEFAULT unless a caller or serializer assigns another value.
    /// </summary>
    public AnimationSituation situation = AnimationSituation.DEFAULT;
    public int AutoUseChance;
    public float PlayTime;
    public bool carReverter;
    public PercentView[] views;
}
/// <summary>
/// Plain serializable data that fills a SituationView's views array.
/// </summary>
[Serializable]
public class PercentView
{
    public string name;
    public string SymbolName;
    public int percent;
    public bool StartRandomFrame;
    public mirrorType mirrorLR;
    public loopType loop;
    public int delayMin;
    public int delayDelta;
    public bool playSound;
}
