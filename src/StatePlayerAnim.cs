/*
 * Plays named states on an Animator through triggers, or on a legacy Animation when there is no
 * Animator, and mirrors by flipping X scale and swapping between two set local positions. Each
 * request stops earlier coroutines, so only the newest request reaches Completed().
 * WaitForAnimation uses the name of the current clip to detect changes: it fires the trigger,
 * waits for the clip to change, then waits for that clip to end. Views of other loop types finish
 * after a fixed time in playAnimationByTime.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatePlayerAnim : StatePlayer 
{
    private Animator animator;
    public Vector3 normalPos;
    public Vector3 revertPos;
    private bool started = false;
    string state = string.Empty;

    /// <summary>
    /// Last trigger that was set, kept so a trigger that never fired can be cleared before a
    /// different one is set.
    /// </summary>
    string exTrigger = string.Empty;

    private void Awake()
    {
        animator = GetComponent<Animator>();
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
            // Negating X on each real change keeps the flip in step with isRevert, because the
            // equality guard above stops a double flip.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            if (isRevert)
            {
                transform.localPosition = revertPos;
            }
            else
            {
                transform.localPosition = normalPos;
            }
        }
    }

    public override void changeAnimation(PercentView newView)
    {
        StopAllCoroutines();
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        symbolName = newView.name;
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
        // No delay and the default limit of 5 seconds for the second wait.
        StartCoroutine(WaitForAnimation(newView.name));
    }

    public override bool playAnimation(PercentView newView, float timePlay = 0)
    {
        StopAllCoroutines();
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        symbolName = newView.name;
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
            // Start delay is delayMin plus a random part of delayDelta, for example min 2 and
            // delta 3 gives 2 to 5 seconds.
            StartCoroutine(WaitForAnimation(newView.name, UnityEngine.Random.value * newView.delayDelta + newView.delayMin, timePlay));
        }
        else if (newView.loop == loopType.NONE)
        {
            StartCoroutine(WaitForAnimation(newView.name, 0, timePlay));
        }
        else
            StartCoroutine(playAnimationByTime(newView.name, 0, timePlay));
        return true;
    }

    void doPlay(string pName)
    {
        if(animator != null)
        {
            if(!string.IsNullOrEmpty(exTrigger) && exTrigger != pName.Trim())
                animator.ResetTrigger(exTrigger);
            exTrigger = pName.Trim();
            animator.StopPlayback();
            animator.SetTrigger(pName.Trim());
        }
        else if (animation != null)
        {
            animation.Play(pName.Trim());
        }
    }
    IEnumerator playAnimationByTime(string pName, float delay = 0, float tmPlay = 5f)
    {
        if (delay > 0)
            yield return new WaitForSeconds(delay);

        doPlay(pName);
        yield return new WaitForSeconds(tmPlay);

        Completed();
    }
    void Start()
    {
        started = true;
    }
    IEnumerator WaitForAnimation(string pName, float delay = 0, float tmPlay = 5f)
    {
        // Waits until Start has run and then one more frame, so the Animator is ready before the
        // trigger is set.
        while (!started)
            yield return null;
        yield return null;

        if (delay > 0)
            yield return new WaitForSeconds(delay);

        float timeLeft = 5f;
        state = AnimationFile();
        doPlay(pName);
        // First wait, at most 5 seconds, until the clip differs from the one before the trigger;
        // with no clip reported it waits the full 5 seconds.
        while((string.IsNullOrEmpty(state) || state == AnimationFile()) && timeLeft > 0f)
        {
            timeLeft -= Time.deltaTime;
            yield return null;
        }
        state = AnimationFile();
        // Second wait, for the new clip to be replaced: timePlay 3 allows 3 seconds, while
        // timePlay 0 or 1 falls back to 5.
        timeLeft = tmPlay > 1f ? tmPlay : 5f;
        if (!string.IsNullOrEmpty(state))
        {
            while (state == AnimationFile() && timeLeft > 0f)
            {
                timeLeft -= Time.deltaTime;
                yield return null;
            }
        }

        Completed();
    }

    public override string AnimationFile()
    {
        if (animator != null)
        {
            // Name of the first clip in the current state of layer 0, or empty; used only as a
            // marker to detect changes.
            AnimationInfo[] clips = animator.GetCurrentAnimationClipState(0);
            if(clips.Length > 0)
                return clips[0].clip.name;
        }
        return string.Empty;
    }
}
