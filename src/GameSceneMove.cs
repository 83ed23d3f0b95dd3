using UnityEngine;

// Moving what stands on the farm: the rotate button of the long-press bar, shown beside the finger while an
// entity is picked up (ControlMoveTarget).
public static partial class GameScene
{
	static GameObject RotateButtonObject(Transform bar)
	{
		GameObject button = GuiButton("RotateButton", bar, new Vector3(100f, 100f, 1f));
		// Beside the finger, which holds the bar's middle.
		button.transform.localPosition = new Vector3(120f, 0f, 0f);
		Add<ButtonClick>(button).clickAction = ControlMoveTarget.Rotate;
		Sprite("Icon", button.transform, "rotate");
		button.SetActive(true);
		return button;
	}
}
