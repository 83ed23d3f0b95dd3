// Stand-in for the NGUI UI library (2.x-era API): the widgets. They keep what is set on them
// (text, sprite name, colour and alpha, depth, fill amount, texture) and draw nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	Color mColor = Color.white;
	int mDepth = 0;
	Material mMat;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha { get { return mColor.a; } set { mColor.a = value; } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	/// <summary>
	/// The material the widget is drawn with; made on first use so callers can set its render queue.
	/// </summary>
	public Material material
	{
		get
		{
			if (mMat == null) mMat = new Material(Shader.Find("Unlit/Transparent Colored"));
			return mMat;
		}
		set { mMat = value; }
	}

	/// <summary>
	/// Nothing is drawn, so there is no pixel grid to snap the widget to.
	/// </summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
	Texture mTex;

	public Texture mainTexture { get { return mTex; } set { mTex = value; } }
}

public class UILabel : UIWidget
{
	string mText = "";
	bool mPassword = false;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public bool password { get { return mPassword; } set { mPassword = value; } }

	/// <summary>
	/// Size of the printed text in units of the font size: x is the longest line at about half a
	/// font size per character, y the number of lines.
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = mText.Replace("\r\n", "\n").Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest * 0.5f, lines.Length);
		}
	}
}
