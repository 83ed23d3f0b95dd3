/*
 * Shows one labelled frame of a static movie clip as the current state, switching the symbol first
 * if the view names one. Mirroring turns the object 180 degrees about its local Y axis.
 * changeAnimation and playAnimation do the same thing.
 */
using UnityEngine;

public class StatePlayerStatic : StatePlayer
{
    private StaticMovieClipBehaviour staticClip;

    public void Awake()
    {
        staticClip = GetComponent<StaticMovieClipBehaviour>();
        if (staticClip == null)
        {
            // Logs an error and leaves staticClip null; AnimationFile then needs staticClip to be
            // set.
            Debug.LogError(name + "[" + transform.parent.name + "] havent StaticMovieClipBehaviour");
        }
        else
        {
            symbolName = staticClip.symbolName;
        }
    }

    public override string AnimationFile()
    {
        return staticClip.swf;
    }

    public override bool revert
    {
        get
        {
            return isRevert;
        }
        set
        {
            if (isRevert == value)
                return;
            isRevert = value;
            // Runs only on a real change, so two equal assignments never cancel out.
            transform.Rotate(0f, 180f, 0f, Space.Self);
        }
    }

    #region StatePref implementation

    public override void changeAnimation(PercentView newView)
    {
        playAnimation(newView);
    }

    public override bool playAnimation(PercentView newView, float timePlay = 0)
    {
        int index = 0;

        if (staticClip != null)
        {
            if (newView.SymbolName != string.Empty)
            {
                staticClip.movieClip.setSymbolName(newView.SymbolName);
                symbolName = newView.SymbolName;
            }
            index = staticClip.movieClip.getFrameLabel(newView.name);
            // Renders again only when the labelled frame differs from the one shown.
            if (staticClip.movieClip.currentFrame != index)
            {
                staticClip.movieClip.currentFrame = index;
                staticClip.gotoAndStopFrame = index;
                staticClip.renderFrame();
            }
        }
        else
            Debug.Log("staticClip not found in " + name);

        // Returns true even when the clip is missing and nothing was shown.
        return true;
    }

    #endregion
}
