// Stand-in for the Unity engine: LayerMask (a bit mask of layers) and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		int m_Mask;

		// Layer number -> name; 0..5 are the engine's own, 8.. the ones the game's masks name.
		static readonly string[] names = new string[32]
		{
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"Ground", "Clickable", "ChildClickable", "Move", "Catch", null, null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null
		};

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		// -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			for (int i = 0; i < names.Length; i++)
				if (names[i] != null && names[i] == layerName)
					return i;
			return -1;
		}

		// "" for a layer without a name.
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= names.Length || names[layer] == null)
				return "";
			return names[layer];
		}
	}
}
