/*
 * Closes the chest window on click, setting Control.GUIClick and passing catchIt.
 */
using UnityEngine;

public class ChestWindowCloser : MonoBehaviour 
{
		public bool catchIt;
		void OnClick()
		{
		Control.GUIClick=true;
		ChestWindow.instance.Close(catchIt);
		}

}
