/*
 * Close button for the story window; when flagged, it first completes the quest once.
 */
using UnityEngine;

public class StoryClose : MonoBehaviour {
	
	public bool completer;
	
	void OnClick()
	{
		if(completer)
		{
			completer = false;
			GUID.instance.storyWind.completeQuest();
		}
		GUID.instance.closeStory();
	}
}
