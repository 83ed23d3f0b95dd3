// Stand-in for the NGUI UI library (2.x-era API): the root, panels, layout and resource holders
// (UIRoot, UIPanel, UIAnchor, UIGrid, UIDraggablePanel, SpringPanel, UIAtlas, UIFont).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top of a UI hierarchy. Scales its transform so that one UI unit is one pixel of the active
/// height under an orthographic camera of size 1, and tells how many UI units a screen pixel is.
/// </summary>
public class UIRoot : MonoBehaviour
{
	static List<UIRoot> mList = new List<UIRoot>();

	/// <summary>
	/// The enabled roots; roots whose objects are gone are dropped on each read.
	/// </summary>
	public static List<UIRoot> list { get { mList.RemoveAll(r => r == null); return mList; } }

	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	public int activeHeight
	{
		get
		{
			int height = Mathf.Max(2, Screen.height);
			if (height < minimumHeight) return minimumHeight;
			if (height > maximumHeight) return maximumHeight;
			return height;
		}
	}

	/// <summary>
	/// UI units per screen pixel.
	/// </summary>
	public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }

	void OnDisable() { mList.Remove(this); }

	void Update()
	{
		float size = 2f / activeHeight;
		if (transform.localScale != new Vector3(size, size, size))
			transform.localScale = new Vector3(size, size, size);
	}
}

public class UIPanel : MonoBehaviour
{
	float mAlpha = 1f;
	Vector4 mClipRange = Vector4.zero;

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	/// <summary>
	/// Clipping rectangle: x, y centre and z, w size, in the panel's units.
	/// </summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

/// <summary>
/// Marks an object kept at a side of the screen; the game only switches such objects on and off.
/// </summary>
public class UIAnchor : MonoBehaviour { }

/// <summary>
/// Lays out its active children in cells, row by row, starting at its origin.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	bool mStarted = false;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		// Before Start the children may not be in place yet; lay out on the first frame instead.
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		int x = 0;
		int y = 0;
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// A panel whose contents the player scrolls. Remembers where the panel started so it can be put
/// back there.
/// </summary>
public class UIDraggablePanel : MonoBehaviour
{
	bool mHasStart = false;
	Vector3 mStartPos;
	Vector4 mStartClip;

	void Awake() { Remember(); }

	void Remember()
	{
		if (mHasStart) return;
		mHasStart = true;
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) mStartClip = panel.clipRange;
	}

	/// <summary>
	/// Scrolls back to the start: the panel returns to its first position and its clipping follows.
	/// </summary>
	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = mStartClip;
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}

	/// <summary>
	/// Scrolls to a relative place in the contents. Widgets have no drawn size here, so the contents
	/// fit the panel and there is nothing to scroll.
	/// </summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
}

/// <summary>
/// Springs a scrolled panel to a target; here only switched off by the game.
/// </summary>
public class SpringPanel : MonoBehaviour { }

public class UIAtlas : MonoBehaviour { }

public class UIFont : MonoBehaviour
{
	UIFont mReplacement;

	/// <summary>
	/// Another font that labels using this one are drawn with.
	/// </summary>
	public UIFont replacement { get { return mReplacement; } set { mReplacement = (value == this) ? null : value; } }
}
