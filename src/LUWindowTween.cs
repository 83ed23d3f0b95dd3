/*
 * Animates a window in and out with HOTween. Show spins and grows two containers from a tiny,
 * rotated pose to their rest pose, while Hide shrinks and turns them away and fades the shared
 * backdrop. GUID.currentWindow records which window owns the backdrop, so only that window darkens
 * or releases it. When the hide finishes, the containers are reset and OnHide is sent to the same
 * object.
 */
using System.Collections.Generic;

using UnityEngine;

using Holoville.HOTween;

public class LUWindowTween : ShowHideTweener
{
	public Transform RotateContainer;
	public Transform FrameContainer;

	List<Tweener> HideTweeners = new List<Tweener>();

	public override void Show ()
	{
		// Unfinished hide tweens are killed so they cannot keep shrinking the containers while
		// Show grows them.
		foreach (Tweener item in HideTweeners)
			if (!item.isComplete)
				item.Kill();
		// A backdrop fade stopped half-way is made opaque again.
		GUID.instance.BgFill.color = Color.white;

		if (!GUID.currentWindow)
		{
			UIFilledSprite bg = GUID.instance.BgFill;
			bg.gameObject.SetActive(true);
			GUID.instance.blackScreen = true;
		}

		GUID.currentWindow = gameObject;

        // Rotate is relative, so the start pose depends on the containers being at identity, which
        // Hide's completion restores.
        RotateContainer.Rotate(new Vector3(50, 250, 180), Space.Self);
		RotateContainer.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        FrameContainer.Rotate(new Vector3(50, 250, 180), Space.Self);
		FrameContainer.localScale = new Vector3(0.01f, 0.01f, 0.01f);

		HOTween.To(RotateContainer, 0.7f,
			new TweenParms().Prop("localRotation", Quaternion.identity)
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack));

		// The frame starts 0.15 s later and runs 0.6 s, so it settles at 0.75 s, just after the
		// inner container at 0.7 s.
		HOTween.To(FrameContainer, 0.6f,
			new TweenParms().Prop("localRotation", Quaternion.identity)
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
			.Delay(0.15f));
	}

	public override void Hide()
	{
		HideTweeners.Clear();

		if (GUID.currentWindow == gameObject)
			HideTweeners.Add(HOTween.To(GUID.instance.BgFill, 1.0f,
				new TweenParms()
				.Prop("color", new Color(1f, 1f, 1f, 0f))
				.Ease(EaseType.EaseInOutCirc)
			));

		HideTweeners.Add(HOTween.To(RotateContainer, 1.0f,
			new TweenParms()
			.Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))
			.Prop("localRotation", Quaternion.Euler(new Vector3(0, 0, 180)))
			.Ease(EaseType.EaseInBack)
		));
		
		HideTweeners.Add(HOTween.To(FrameContainer, 1.0f,
			new TweenParms()
			.Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f))
			.Prop("localRotation", Quaternion.Euler(new Vector3(0, 0, 180)))
			.Ease(EaseType.EaseInBack)
			.OnComplete(delegate {
				RotateContainer.localScale = Vector3.one;
				RotateContainer.localRotation = Quaternion.identity;
				FrameContainer.localScale = Vector3.one;
				FrameContainer.localRotation = Quaternion.identity;

				if (GUID.currentWindow == gameObject)
				{
					GUID.instance.BgFill.color = Color.white;
					GUID.instance.BgFill.gameObject.SetActive(false);
					GUID.instance.blackScreen = false;
					GUID.currentWindow = null;
				}
				SendMessage("OnHide");
			})
		));
	}
}
