// Stand-in for the uniSWF movie-clip library: movie clips with frames and frame labels, and the sprite
// sheets that play frame ranges of a symbol over time. Nothing is drawn.
using System;
using System.Collections.Generic;
using LibUniSWF;
using pumpkin.events;

namespace pumpkin.display
{
	public class TDictionary<K, V> : Dictionary<K, V>
	{
		public TDictionary()
		{
		}

		public TDictionary(IDictionary<K, V> pSource) : base(pSource)
		{
		}
	}

	/// <summary>
	/// Where a named animation of a sprite sheet is: its label and its index in the sheet's anims.
	/// </summary>
	public class FrameLabelData
	{
		public string label;
		public int animId;
	}

	public class AnimInfo
	{
		public string name;
		public int animId;
		/// <summary>
		/// 0-based frames of the symbol, played in this order.
		/// </summary>
		public int[] frameIDs = new int[0];
	}

	public class MovieClip : EventDispatcher
	{
		readonly string swf;
		SwfSymbol symbol;
		int frame;

		public MovieClip(string pSwf, string pSymbolName)
		{
			swf = pSwf;
			symbol = SwfSymbol.Get(pSwf, pSymbolName);
		}

		public void setSymbolName(string pSymbolName)
		{
			symbol = SwfSymbol.Get(swf, pSymbolName);
		}

		/// <summary>
		/// 1-based frame of the label, or -1 when the symbol has no such label.
		/// </summary>
		public int getFrameLabel(string pLabel)
		{
			return symbol.FrameOf(pLabel);
		}

		public int currentFrame
		{
			get { return frame; }
			set { frame = value; }
		}

		public string currentLabel
		{
			get { return symbol.LabelAt(frame); }
		}

		public int totalFrames
		{
			get { return symbol.totalFrames; }
		}

		public void gotoAndStop(int pFrame)
		{
			frame = pFrame;
		}
	}

	/// <summary>
	/// Named frame ranges (anims) of a symbol; one plays at a time at FrameRate frames a second.
	/// addAnim never changes the tables in place, so tables handed to other sheets stay as they were.
	/// </summary>
	public class SpriteSheet
	{
		public const float FrameRate = 24f;

		public AnimInfo[] anims = new AnimInfo[0];
		public TDictionary<string, FrameLabelData> animNameMap = new TDictionary<string, FrameLabelData>();
		public bool loop;

		AnimInfo playing;
		float time;

		/// <summary>
		/// Adds an empty anim named pName (the caller fills its frameIDs) and returns its index in anims.
		/// </summary>
		public int addAnim(string pName)
		{
			AnimInfo[] grown = new AnimInfo[anims.Length + 1];
			Array.Copy(anims, grown, anims.Length);
			int id = anims.Length;
			grown[id] = new AnimInfo { name = pName, animId = id };
			anims = grown;
			animNameMap = new TDictionary<string, FrameLabelData>(animNameMap);
			animNameMap[pName] = new FrameLabelData { label = pName, animId = id };
			return id;
		}

		public void playAnim(int pAnimId)
		{
			playing = anims[pAnimId];
			time = 0f;
		}

		public void playAnim(string pName)
		{
			playAnim(animNameMap[pName].animId);
		}

		public void stop()
		{
			playing = null;
		}

		/// <summary>
		/// Advances the playing anim; true when a non-looping anim has just ended (it then stops).
		/// </summary>
		internal bool Advance(float pDelta)
		{
			if (playing == null)
				return false;
			time += pDelta;
			float length = Math.Max(playing.frameIDs.Length, 1) / FrameRate;
			if (time < length)
				return false;
			if (loop)
			{
				time %= length;
				return false;
			}
			playing = null;
			return true;
		}
	}
}
