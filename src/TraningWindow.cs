using UnityEngine;

/// <summary>
/// The tutorial's dialog: a face, the step's text and an OK button that moves the tutorial on. The
/// tutorial itself locks and unlocks the controls, so this window leaves them alone.
/// </summary>
public class TraningWindow : MonoBehaviour
{
	public UILabel UItext;
	public UILabel UIbuttonText;
	public UISprite face;
	/// <summary>
	/// The OK button; it carries a ButtonClick.
	/// </summary>
	public GameObject Button;
	/// <summary>
	/// Buttons of other windows that the tutorial's arrow points at: the board's send button, the
	/// timer bar's speed-up button and the repair window's button.
	/// </summary>
	public GameObject CarBut;
	public GameObject SpeedBut;
	public GameObject ButBuild;

	void Awake()
	{
		Button.GetComponent<ButtonClick>().clickAction = Ok;
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value)
			{
				gameObject.SetActive(true);
				ShowHide.show(gameObject);
			}
			else
				ShowHide.hide(gameObject, OnHide);
		}
	}

	void OnHide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Works while the window is inactive too.
	/// </summary>
	public void faceInit(string pFace)
	{
		face.spriteName = pFace;
		face.MakePixelPerfect();
	}

	void Ok()
	{
		Traning.changeState(EnableAction.TRANING_OK);
	}
}
