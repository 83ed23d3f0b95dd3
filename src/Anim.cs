/*
 * Builds named animations for the sprite-sheet clip on the same object from frame labels in its
 * source symbol, then plays them by id or name with an optional loop flag. Awake and
 * changeSymbolTo both stop the sheet and then call ParseAnimations. ParseAnimations fills the
 * sheet's name map and animation list once per symbol name, and later objects reuse that result
 * from a static cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Anim : MonoBehaviour {

	/// <summary>
	/// Static, so it is shared by every Anim. It is keyed by symbol name alone, and no entry is
	/// ever removed.
	/// </summary>
	private static Dictionary<string, FramesCache> FramesCacheDict = new Dictionary<string, FramesCache>();
	
	private SpriteSheetMovieClipBehaviour mc;

	public string[] Stages;

	void Awake() {
		mc = GetComponent<SpriteSheetMovieClipBehaviour>();
		mc.spriteSheet.stop();
		ParseAnimations();
	}

	public void play(int id, bool loop = false) {
		mc.spriteSheet.playAnim(id);
		mc.spriteSheet.loop = loop;
	}

	public void play(string name, bool loop = false) {
		mc.spriteSheet.playAnim(name);
		mc.spriteSheet.loop = loop;
	}

	public void changeSymbolTo(string swf, string symbolName) {
		mc.swf = swf;
		mc.symbolName = symbolName;
		// The fields are set first so that Awake rebuilds the sheet for the new symbol before the
		// sheet is stopped and re-parsed.
		mc.Awake();
		mc.spriteSheet.stop();
		ParseAnimations();
	}

	private void ParseAnimations() {
		if (FramesCacheDict.ContainsKey(mc.symbolName)) {
			// The same map and array objects are assigned, so every Anim on this symbol works on
			// one shared set.
			mc.spriteSheet.animNameMap = FramesCacheDict[mc.symbolName].animNameMap;
			mc.spriteSheet.anims = FramesCacheDict[mc.symbolName].anims;
		}
		else {
			pumpkin.display.MovieClip clip = new pumpkin.display.MovieClip(mc.swf, mc.symbolName);
			foreach (string animName in Stages) {	
				int start = clip.getFrameLabel(animName);
				if (start <= 0)
					continue;
				
				int _end = clip.getFrameLabel(animName + "_end");
				int count;
				// Both labels count inclusively: "walk" at 5 and "walk_end" at 9 give a count of 5
				// and frame ids 4 to 8, because ids are zero-based. With no end label there is one
				// frame.
				if (_end > 0)
					count = _end - start + 1;
				else
					count = 1;

				int animID = mc.spriteSheet.addAnim(animName);
				pumpkin.display.AnimInfo animInfo = mc.spriteSheet.anims[animID] as pumpkin.display.AnimInfo;
				animInfo.frameIDs = new int[count];
				for (int i = 0 ; i < count ; i++) {
					animInfo.frameIDs[i] = start + i - 1;
				}
			}
			FramesCacheDict.Add(mc.symbolName, new FramesCache(mc.spriteSheet.animNameMap, mc.spriteSheet.anims));
		}
	}

	private class FramesCache {

		public pumpkin.display.TDictionary<string, pumpkin.display.FrameLabelData> animNameMap;
		public pumpkin.display.AnimInfo[] anims;

		public FramesCache(pumpkin.display.TDictionary<string, pumpkin.display.FrameLabelData> pAnimNameMap, pumpkin.display.AnimInfo[] pAnims) {
			animNameMap = pAnimNameMap;
			anims = pAnims;
		}
	}
}
