// Stand-in for the uniSWF movie-clip library: the three clip components (global namespace, as the game
// names them). They keep their clip's state and draw nothing; the sprite-sheet one plays over time.
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public class MovieClipBehaviour : MonoBehaviour
{
	public string swf;
	public string symbolName;

	MovieClip clip;

	/// <summary>
	/// Builds the clip again, e.g. after symbolName changed.
	/// </summary>
	public void Awake()
	{
		clip = new MovieClip(swf, symbolName);
	}
}

public class StaticMovieClipBehaviour : MonoBehaviour
{
	public string swf;
	public string symbolName;
	public int gotoAndStopFrame;

	MovieClip clip;

	public MovieClip movieClip
	{
		get
		{
			if (clip == null)
				Awake();
			return clip;
		}
	}

	/// <summary>
	/// Builds the clip again and shows frame gotoAndStopFrame.
	/// </summary>
	public void Awake()
	{
		clip = new MovieClip(swf, symbolName);
		renderFrame();
	}

	public void renderFrame()
	{
		movieClip.gotoAndStop(gotoAndStopFrame);
	}
}

public class SpriteSheetMovieClipBehaviour : MonoBehaviour
{
	public string swf;
	public string symbolName;

	SpriteSheet sheet = new SpriteSheet();

	public SpriteSheet spriteSheet
	{
		get { return sheet; }
	}

	/// <summary>
	/// Starts a fresh sheet (no anims), e.g. after symbolName changed.
	/// </summary>
	public void Awake()
	{
		sheet = new SpriteSheet();
	}

	/// <summary>
	/// When a non-looping anim ends, the clips listening from a component of this object get COMPLETE.
	/// </summary>
	void Update()
	{
		if (sheet.Advance(Time.deltaTime))
			EventDispatcher.DispatchOn(gameObject, new CEvent(CEvent.COMPLETE));
	}
}
