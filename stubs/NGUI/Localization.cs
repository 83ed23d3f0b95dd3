// Stand-in for the NGUI UI library (2.x-era API): Localization. The game keeps its texts itself;
// this only holds the name of the current language.
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	string mLanguage;

	/// <summary>
	/// The one Localization, made on its own object when there is none yet.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Localization");
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
	}

	public string currentLanguage { get { return mLanguage; } set { mLanguage = value; } }
}
