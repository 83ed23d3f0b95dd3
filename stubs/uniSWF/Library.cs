// Stand-in for the uniSWF movie-clip library: the symbols' timelines. The swf files are not part of the
// project, so a symbol's frame labels are laid out as they are first asked for: each new label gets the
// next FramesPerLabel frames, with "<label>_end" on the last of them.
using System.Collections.Generic;

namespace LibUniSWF
{
	internal class SwfSymbol
	{
		public const int FramesPerLabel = 12;

		static readonly Dictionary<string, SwfSymbol> symbols = new Dictionary<string, SwfSymbol>();

		/// <summary>
		/// Frame labels in timeline order with their 1-based frames.
		/// </summary>
		public readonly List<KeyValuePair<string, int>> labels = new List<KeyValuePair<string, int>>();
		public int totalFrames;

		public static SwfSymbol Get(string pSwf, string pSymbol)
		{
			string key = pSwf + "/" + pSymbol;
			SwfSymbol symbol;
			if (!symbols.TryGetValue(key, out symbol))
			{
				symbol = new SwfSymbol();
				symbols.Add(key, symbol);
			}
			return symbol;
		}

		/// <summary>
		/// 1-based frame of pLabel; -1 for an "_end" label whose segment was never laid out.
		/// </summary>
		public int FrameOf(string pLabel)
		{
			foreach (KeyValuePair<string, int> label in labels)
				if (label.Key == pLabel)
					return label.Value;
			if (pLabel.EndsWith("_end"))
				return -1;
			int start = totalFrames + 1;
			totalFrames += FramesPerLabel;
			labels.Add(new KeyValuePair<string, int>(pLabel, start));
			labels.Add(new KeyValuePair<string, int>(pLabel + "_end", totalFrames));
			return start;
		}

		/// <summary>
		/// The last label at or before pFrame, or null.
		/// </summary>
		public string LabelAt(int pFrame)
		{
			string result = null;
			foreach (KeyValuePair<string, int> label in labels)
				if (label.Value <= pFrame)
					result = label.Key;
			return result;
		}
	}
}
