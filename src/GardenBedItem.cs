using UnityEngine;

/// <summary>
/// One entry of the seed and craft menu. It is dragged out onto the fields (planting or harvesting,
/// which Control does under the pointer) or, for a factory, into its task list; pressing it shows the
/// hint of what the job needs. Entries above the player's level are greyed out and show that level.
/// </summary>
public class GardenBedItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel count;

	[System.NonSerialized] public bool mIsDragging;
	[System.NonSerialized] public GameObject myItem;
	[System.NonSerialized] public string sowName;
	[System.NonSerialized] public PlaintState useInState;
	[System.NonSerialized] public EntityTypes whoItem;

	private bool locked;
	private bool moved;
	private Vector3 slotPosition;
	private Vector3 lastMouse;

	public void init(menuState ms, EntityTypes who)
	{
		// Named after its job, so that each entry of the menu can be told apart.
		gameObject.name = ms.name;
		icon.spriteName = ms.icon;
		icon.MakePixelPerfect();
		sowName = ms.name;
		useInState = ms.state;
		myItem = ms.obj;
		whoItem = who;
		locked = ms.minLevel > Player.instance.level;
		icon.color = locked ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
		count.text = locked ? ms.minLevel.ToString() : ms.count;
		// A drag's hint may have left the count hidden.
		count.gameObject.SetActive(true);
	}

	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			Control.GUIClick = true;
			// During the tutorial only the steps that teach dragging let an entry go.
			if (locked || !Traning.isEnabled(EnableAction.FACTORY_ADD))
				return;
			slotPosition = transform.localPosition;
			lastMouse = Input.mousePosition;
			moved = false;
			mIsDragging = true;
			Control.instance.activeItem = this;
			EntityBase es = myItem != null ? myItem.GetComponent<EntityBase>() : Control.currentTargetEntity;
			if (GUID.Hint.init(es, sowName))
				GUID.Hint.visible = true;
		}
		else if (mIsDragging)
		{
			// A drag leaves the menu (a factory takes the job there); a tap only puts the entry back.
			if (moved)
				GUID.SeedMenu.CheckDrop();
			Hide();
		}
	}

	void OnDrag(Vector2 delta)
	{
		if (mIsDragging)
			moved = true;
	}

	/// <summary>
	/// Called by Control every frame of the drag: the entry follows the pointer.
	/// </summary>
	public void UpdatePosition()
	{
		Vector3 mouse = Input.mousePosition;
		transform.localPosition += (mouse - lastMouse) * UIRoot.list[0].pixelSizeAdjustment;
		lastMouse = mouse;
	}

	/// <summary>
	/// Ends the drag: the entry goes back to its place and the hint closes.
	/// </summary>
	public void Hide()
	{
		if (!mIsDragging)
			return;
		mIsDragging = false;
		transform.localPosition = slotPosition;
		if (Control.instance.activeItem == this)
			Control.instance.activeItem = null;
		if (GUID.Hint.visible)
			GUID.Hint.visible = false;
	}
}
