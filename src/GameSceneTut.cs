using UnityEngine;

// The tutorial's links into other windows: the buttons its arrow points at (Traning.cs CAR_2, REPAIR_2).
public static partial class GameScene
{
	// After the board and the town windows are built.
	static void BuildTut()
	{
		TraningWindow w = GUID.instance.traningWindow;
		w.CarBut = Find<CarButton>().gameObject;
		w.ButBuild = Find<RWButtonOk>().gameObject;
	}
}
