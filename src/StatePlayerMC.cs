/*
 * Plays sprite-sheet animations that are built from frame labels in a SWF symbol. getAnimationID
 * turns a stage name into a sprite-sheet animation id, building it from the "name" and "name_end"
 * labels on a helper MovieClip when needed. The anim tables are cached in a static dictionary
 * keyed by SWF and symbol, shared by all instances. playAnimation applies mirroring and the loop
 * mode. Update replays DELAYED and SYNC views when their timer expires. The helper clip's COMPLETE
 * event is sent on as OnAnimationComplete and Completed().
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;

public class StatePlayerMC : StatePlayer
{
    private SpriteSheetMovieClipBehaviour mc;
    private MovieClip tmpMC;
    float delayTimer = 0;
    /// <summary>
    /// View last requested, which Update replays for timed loop modes.
    /// </summary>
    PercentView currentView = null;

    private bool firstAnimationStart = true;

    class FramesCache
    {
        public TDictionary<string, FrameLabelData> animNameMap;
        public AnimInfo[] anims;
        public FramesCache(TDictionary<string, FrameLabelData> pAnimNameMap, AnimInfo[] pAnims)
        {
            animNameMap = pAnimNameMap;
            anims = pAnims;
        }
    }

    /// <summary>
    /// Shared by every instance, so one object's built tables can be reused for the same SWF and
    /// symbol elsewhere.
    /// </summary>
    static Dictionary<string, FramesCache> FramesCacheDict = new Dictionary<string,FramesCache>();

    private void Awake()
    {
        mc = GetComponent<SpriteSheetMovieClipBehaviour>();
        if (!mc)
        {
            Debug.LogError(name + " doesnt have SpriteSheetMovieClipBehaviour");
            return;
        }
        symbolName = mc.symbolName;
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
            transform.Rotate(0f, 180f, 0f, Space.Self);
        }
    }

    int getAnimationID(string pSymbolName, string pStageName)
    {
        // -1 means no animation could be resolved; playAnimation then returns false.
        if (mc == null || pStageName == string.Empty || mc.spriteSheet == null)
        {
            return -1;
        }

        if (pSymbolName == string.Empty)
        {
            pSymbolName = mc.symbolName;
        }
        else if (mc.symbolName != pSymbolName)
        {
            // A symbol change reinitialises the behaviour and points the helper clip at the new
            // symbol before the lookup.
            mc.symbolName = pSymbolName;
            mc.Awake();
            mc.spriteSheet.stop();
            if(tmpMC != null)
                tmpMC.setSymbolName(pSymbolName);
        }

        string key = mc.swf + " " + pSymbolName;

        // Puts in the cached tables when the sheet's own anims differ from them, for example after
        // the reinitialisation above.
        if(FramesCacheDict.ContainsKey(key) && mc.spriteSheet.anims != FramesCacheDict[key].anims)
        {
            mc.spriteSheet.animNameMap = FramesCacheDict[key].animNameMap;
            mc.spriteSheet.anims = FramesCacheDict[key].anims;
        }

        foreach (AnimInfo animInfo in mc.spriteSheet.anims)
        {
            if (animInfo.name == pStageName)
            {
                return animInfo.animId;
            }
        }

		int startFrame = -1;
        if(tmpMC != null)
            startFrame = tmpMC.getFrameLabel(pStageName);
        // A negative label from the current helper creates a new helper for the current symbol,
        // and the COMPLETE listener moves to it.
        if (startFrame < 0)
        {
            if(tmpMC != null)
                tmpMC.removeAllEventListeners(CEvent.COMPLETE);
            tmpMC = new MovieClip(mc.swf, mc.symbolName);
            tmpMC.addEventListener(CEvent.COMPLETE, onAnimationComplete);
            startFrame = tmpMC.getFrameLabel(pStageName);
        }

		// A label at frame 0 counts as not found, the same as a negative result.
		if (startFrame > 0)
		{
			int endFrame = tmpMC.getFrameLabel(pStageName + "_end");

			int frames;
			// Frame span is inclusive: start 10 and end 14 give 5 frames with ids 9 to 13; with no
			// end label only one frame is used.
			if (endFrame > 0)
				frames = endFrame - startFrame + 1;
			else
				frames = 1;

			int animId = mc.spriteSheet.addAnim(pStageName);
			AnimInfo anim = mc.spriteSheet.anims[animId] as AnimInfo;

			anim.frameIDs = new int[frames];
			for (int j = 0; j < frames; j++)
			{
				anim.frameIDs[j] = startFrame + j - 1;
			}

            // Only the first build for a key is cached; later builds for that key add to the same
            // tables through the swap above.
            if(!FramesCacheDict.ContainsKey(key))
                FramesCacheDict.Add(key, new FramesCache(mc.spriteSheet.animNameMap, mc.spriteSheet.anims));

            return anim.animId;
		}
		else
		{            
			Debug.Log("framelabel [" + pStageName + "] not found in SWF " + mc.swf + " in symbol [" + mc.symbolName + "]");
            // Logs every frame label of the helper clip to help find the missing label.
            for (int n = 0; n < tmpMC.totalFrames; n++)
            {
                tmpMC.gotoAndStop(n);
                Debug.Log(tmpMC.currentLabel);
            }
			return -1;
		}
    }

    public override string AnimationFile()
    {
        return mc.swf;
    }

    public override void changeAnimation(PercentView newView)
    {
        playAnimation(newView);
    }

    public override bool playAnimation(PercentView newView, float timePlay = 0)
    {
        currentView = newView;
        int animId = getAnimationID(newView.SymbolName, newView.name);
        if (newView.SymbolName != string.Empty)
            symbolName = newView.SymbolName;
        if (animId > -1)
        {
            bool loop = false;
            if (newView.mirrorLR == mirrorType.YES)
            {
                revert = true;
            }
            else if (newView.mirrorLR == mirrorType.NO)
            {
                revert = false;
            }
            else if (newView.mirrorLR == mirrorType.RANDOM)
            {
                revert = UnityEngine.Random.value > 0.5f;
            }
            if (newView.loop == loopType.DELAYED)
            {
                // Sets the next replay to now plus a random delay.
                delayTimer = Time.time + UnityEngine.Random.value * newView.delayDelta + newView.delayMin;
                // On the first call for a DELAYED or SYNC view, only the first frame is shown and
                // playback waits for Update.
                if (firstAnimationStart)
                {
                    firstAnimationStart = false;
                    mc.spriteSheet.playAnim(animId);
                    mc.spriteSheet.stop();
                    return true;
                }
            }
            else if (newView.loop == loopType.SYNC)
            {
                if (firstAnimationStart)
                {
                    // Next multiple of 4 seconds: at Time.time 9.3, floor(2.325)=2, so the timer
                    // is 12; every SYNC object fires together on these boundaries.
                    delayTimer = (Mathf.Floor(Time.time / 4f) + 1f) * 4f;
                    firstAnimationStart = false;
                    mc.spriteSheet.playAnim(animId);
                    mc.spriteSheet.stop();
                    return true;
                }
                else
                {
                    // A call before the boundary does nothing and still counts as success.
                    if (delayTimer > Time.time)
                    {
                        return true;
                    }
                    delayTimer = (Mathf.Floor(Time.time / 4f) + 1f) * 4f;
                }
            }
            else if (newView.loop == loopType.PERMANENT)
                loop = true;
            mc.spriteSheet.playAnim(animId);
            // Only PERMANENT loops; other modes play once per call.
            mc.spriteSheet.loop = loop;
            return true;
        }
        return false;
    }

    void onAnimationComplete(CEvent e)
    {
        gameObject.SendMessage("OnAnimationComplete", SendMessageOptions.DontRequireReceiver);
        Completed();
    }

    void Update()
    {
        if (currentView != null)
        {
            if (currentView.loop == loopType.DELAYED || currentView.loop == loopType.SYNC)
            {
                // Each replay goes through playAnimation, which sets the next delayTimer.
                if (delayTimer < Time.time)
                    playAnimation(currentView);
            }
        }
    }
}
