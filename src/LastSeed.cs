/*
 * Shows the last-seed confirmation window with seed sprites and, on confirmation, continues the
 * waiting action. Both init overloads fill the labels and cells; the second also stores the target
 * entity and state in static fields, because onConfirm is static and LSClose calls it without an
 * instance. init must run before onConfirm so those fields describe the current prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class LastSeed : MonoBehaviour
{
	public NAItemsContainer seeds = null;
	public UILabel label = null;
	public UILabel okBut = null;
	public UILabel cancelBut = null;
	public UILabel text = null;

	static private EntityBase myEntityState = null;
	static private string newState = "";
	public static bool confirmed = false;
	static private bool forCarQuest = false;

	public void init(List<string> names)
	{
		label.text = Language.GetValue("LSWINDOW");
		text.text = Language.GetValue("LSTEXT");
		okBut.text = Language.GetValue("CONFIRM");
		cancelBut.text = Language.GetValue("CANCEL");
		// Setting numItems leaves exactly names.Count active cells, so getItems()[i] lines up with
		// names[i].
		seeds.numItems = names.Count;
		// A true forCarQuest makes confirm run the car quest; false makes it act on the stored entity.
		forCarQuest = true;
		for (int i = 0; i < names.Count; i++)
		{
			seeds.getItems()[i].init(names[i]);
		}
	}

	public void init(List<string> names, EntityBase pEntity, string pState)
	{
		myEntityState = pEntity;
		newState = pState;
		label.text = Language.GetValue("LSWINDOW");
		text.text = Language.GetValue("LSTEXT");
		okBut.text = Language.GetValue("CONFIRM");
		cancelBut.text = Language.GetValue("CANCEL");
		seeds.numItems = names.Count;
		forCarQuest = false;
		for (int i = 0; i < names.Count; i++)
		{
			seeds.getItems()[i].init(names[i]);
		}
	}

	static public void onConfirm()
	{
		confirmed = true;
		if (forCarQuest)
		{
			CarButton.runQuest();
		}
		else
		{
			// A MOB runs its quest on EntityMOB, falling back to EntityTourist; any other entity
			// switches to the stored state.
			if (myEntityState.WhoAmI == EntityTypes.MOB)
			{
				if (myEntityState.gameObject.GetComponent<EntityMOB>() != null)
					myEntityState.gameObject.GetComponent<EntityMOB>().execQuest();
				else
					myEntityState.gameObject.GetComponent<EntityTourist>().execQuest();
			}
			else
				myEntityState.setJob(newState);
		}
		
		GUID.instance.closeLastSeed();
	}


	public bool visible
	{
		get { return true; }
		// Hiding plays the ShowHideTweener animation when present, which ends by calling OnHide;
		// without it the window hides at once.
		set
		{
			var showHideAnimation = GetComponent<ShowHideTweener>();
			if (!value)
			{
				if (showHideAnimation)
				{
					showHideAnimation.Hide();
				}
				else
				{
					OnHide();
				}
			}
			else
			{
				NGUITools.SetActive(gameObject, true);
				if (showHideAnimation) showHideAnimation.Show();
			}
		}
	}
	void OnHide()
	{
		NGUITools.SetActive(gameObject, false);
		Control.Enable();
	}
}
