/*
 * Serves as the abstract base for animation players. Subclasses play and swap PercentView
 * animations and report their file, and Completed raises AnimationComplete only when it has
 * subscribers.
 */
using UnityEngine;


public delegate void AnimationCompleteHandler();

public abstract class StatePlayer : MonoBehaviour
{
    protected bool isRevert;

    public event AnimationCompleteHandler AnimationComplete;

    public void Completed()
    {
        if (AnimationComplete != null)
            AnimationComplete();
    }

    public abstract bool revert { get; set; }

    public abstract bool playAnimation(PercentView newView, float timePlay = 0);

    public abstract void changeAnimation(PercentView newView);

    public string symbolName;

    public abstract string AnimationFile();
}
