/*
 * Turns mouse and touch input into farm actions each frame. A short press and release picks a
 * target by raycast, and a drag beyond maxClickDistance pans the camera. On the player's own farm,
 * holding still fills DragRotateBar and then picks a target in move mode. GetCurrentTarget asks
 * the hit object's iClickable for canClick or canMove, then either calls OnClick or starts
 * ControlMoveTarget. The Show*Menu helpers store the entity in the shared statics currentTarget
 * and currentTargetEntity, then open a timer bar, plant or task menu, or repair window according
 * to its state. closeAllInterfaces hides the windows that anyWindowOpened checks and then calls
 * Enable. Enable re-arms input only when training allows it and nothing is still open.
 */
using System;
using UnityEngine;
using System.Collections;

public class Control : MonoBehaviour
{		
	/// <summary>
	/// GetCurrentTarget raycasts childClickableMask, then clickableMask, then groundMask, and the
	/// first hit wins. Objects on this mask therefore take priority, and the ground is the
	/// fallback.
	/// </summary>
	public LayerMask childClickableMask;
	public LayerMask clickableMask;
	public LayerMask groundMask;
	public LayerMask moveMask;
	public LayerMask catchMask;
	public static GameObject character;
	public static CharacterControl characterManager;
	/// <summary>
	/// When false, Update neither pans nor runs the long press, and a release only reaches hidden
	/// objects or the training target check. Enable and Disable set it together with the camera
	/// zoom component's enabled flag.
	/// </summary>
	public static bool enableControl;
	public static GameObject currentTarget;
	static public EntityBase currentTargetEntity = null;
	/// <summary>
	/// Set in Awake; the static helpers (Enable, Show*Menu) dereference it, so a Control must
	/// already be awake when they are called.
	/// </summary>
	static public Control instance = null;
	
	/// <summary>
	/// While false, ChangeCurrentTarget returns at once, leaving both the target and the press
	/// state unchanged.
	/// </summary>
	static public bool enableTargetChange = true;
	
	static public IsoCameraZoom zoom;
	
	/// <summary>
	/// Summed pointer travel in pixels, x plus y, above which a press counts as a camera drag
	/// instead of a click.
	/// </summary>
	public static int maxClickDistance = 40;
	
	bool mouseButtonDown = false;
	float movement = 0f;
	Vector3 exMousePosition;
	/// <summary>
	/// Long-press timing for fWaitForMove, which starts at 0.1 on a press. The rotate bar appears
	/// once it passes 0.3, about 0.2 s of holding, and the long press fires past 0.9, about 0.8 s.
	/// </summary>
	private const float waitForMove = 0.6f;
	private const float whaitWhaitForMove = 0.3f;
	private const float sumWhait = (waitForMove+whaitWhaitForMove);
	
	/// <summary>
	/// Set by the Show*Menu helpers and cleared by closeAllInterfaces. While true, a press neither
	/// starts the long-press timer nor pans.
	/// </summary>
	[System.NonSerialized]public bool menuOpened = false;
	public SeedMenuContainer plantMenu;
	public TaskMenu taskMenu;
	
	public GardenBedItem activeItem;
	
	/// <summary>
	/// A value of -1 means idle; Update only advances it while it is above zero.
	/// </summary>
	private float fWaitForMove = 0f;
	
	public TimerBar timerBar;
	
	/// <summary>
	/// A press with this set pauses the long-press timer and blocks panning and clicks. Update
	/// clears it on release.
	/// </summary>
	public static bool GUIClick = false;
	public static bool cameraSentToCar;
	
	private void Awake()
	{
		instance = this;
		zoom = Camera.main.GetComponent<IsoCameraZoom> ();
		// The subscription is undone in OnDestroy, so the static event does not keep calling a
		// destroyed Control.
		IsoCameraMove.cameraAtPosition += camAtPos;
	}
	private void OnDestroy()
	{
		IsoCameraMove.cameraAtPosition -= camAtPos;
	}
	static public void Enable()
	{
		// enableControl is only recomputed when training allows CONTROL. Passing true skips the
		// timer bar, so an open timer bar alone does not block input. Press state is reset so a
		// press already under way can neither click nor fire a long press.
		if(Traning.isEnabled(EnableAction.CONTROL))
		{
			zoom.enabled = enableControl = !instance.anyWindowOpened(true);
			instance.mouseButtonDown = false;
			instance.fWaitForMove = -1f;
			instance.exMousePosition = Input.mousePosition;
			instance.movement = 0;
		}
		if(enableControl == false) return;
		// Hidden objects are shown only when control ends up on and the shop is absent or hidden.
		if(Shop.instance == null || !Shop.instance.visible)
		{
			HiddenObjectProcessor.instance.Show();
		}
	}
	static public void Disable()
	{
		zoom.enabled = enableControl = false;
	}
	void OnApplicationPause(bool pauseStatus)
	{
        // Saves on both pause and resume once the profile is loaded; the daily bonus window is
        // offered only on resume, when pauseStatus is false.
        if( Profile.loaded ) {
            Profile.instance.SaveNow (true);

			if (!pauseStatus) {
				GUID.instance.showDailyBonusWindow ();
			}
		}
	}
	
	protected void Update()
	{

		if( !Game.Show ) {
			// A release while a farm loads ends that touch too, so a GUI press (the friend tapped to
			// visit) does not swallow the first tap on the farm loaded.
			if(Input.GetMouseButtonUp(0)) GUIClick = false;
			return;
		}

		// Back button on Android to close all open windows
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			// GetKeyDown is true only in the frame the key goes down, so holding it acts once;
			// during training the key does nothing.
			if( anyWindowOpened() && !Traning.Active )
			{
				closeAllInterfaces();
			}
            else if( !Traning.Active )
            {
                Profile.instance.SaveNow( true );
                QuitWindow.visible = true;
            }
		}

		// While an item is held, the ground cell under the pointer is resolved through TheMap and
		// getElementAtPoint with the item's useInState. Sowing or harvesting that element ends the
		// frame early.
		if(activeItem)
		{
			activeItem.UpdatePosition();
			// For a factory target no ground check runs, and the rest of Update is skipped while
			// the item is held.
			if(currentTargetEntity.WhoAmI == EntityTypes.FACTORY) return;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast (ray, out hit, 100f, groundMask)) 
			{
				GameObject mapObject = null;
				EntityBase ent= null;
				mapObject = TheMap.GetObjectAtPoint(hit.point);
				if(mapObject != null)
				{
					ent = mapObject.gameObject.GetComponent<EntityBase>();
					if(ent != null)
					{
						ent = ent.getElementAtPoint(hit.point, activeItem.useInState);
					}
				}
				
				if(ent != null)
				{
					if(activeItem.myItem != null && !Traning.Active)
					{
						// An item bound to a specific object (outside training) is accepted only
						// by that object. The binding is then cleared, so on later frames cells
						// match by entity type instead.
						if(activeItem.myItem != ent.gameObject) return;
						activeItem.myItem = null;
						GUID.SeedMenu.CheckDrag();
					}
					else if(ent.WhoAmI !=  activeItem.whoItem) return;
					PlaintState st = ent.ActionState();
					// EMPTY elements are sown with sowName. READY elements are harvested only when
					// the item's icon matches and the entity is ready for a field drop.
					if(st == PlaintState.EMPTY && activeItem.useInState == st)
					{
						ent.setJob(activeItem.sowName);
						Traning.changeState(EnableAction.ENTITY_PLANT);
						return;
					}
					else if(st == PlaintState.READY && activeItem.useInState == st && ent.checkIcon(activeItem.icon.spriteName))
					{
						if(ent.IsReadyForDrop(DropType.FIELD))
						{
							ent.harvest();
						}
						else Debug.Log("not ready");
						return;
					}
				}
			}	
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			// With ControlMoveTarget active, a release ends the move: a colliding placement is
			// cancelled, otherwise it is confirmed.
			if(currentTargetEntity != null && ControlMoveTarget.enable)
			{
				if(currentTargetEntity.collided())
				{
					ControlMoveTarget.OnCancelButton();
				}
				else
				{
					ControlMoveTarget.OnConfirmButton();
				}
				return;
			}
		}

		// A second finger clears the press and stops the long-press timer, so a pinch neither
		// clicks nor pans.
		if (Input.touchCount > 1) {
			mouseButtonDown = false;
			exMousePosition = Input.mousePosition;
			movement = byte.MaxValue;
			fWaitForMove = -1f;
		}
		// With control disabled, a release off the GUI is still passed to hidden objects or the
		// training target check, but no panning or long press happens.
		if(!enableControl)
		{
			// GUIClick is read and cleared every frame on this path, so it only shields a release
			// that comes while it is still set.
			bool onGUI = GUIClick;
			GUIClick = false;
			if(Input.GetMouseButtonUp(0) && !onGUI)
			{
				if(HiddenObjectProcessor.hit())
				{
					Traning.changeState(EnableAction.HIDDEN_HIT, null);
				}
				else GetCurrentTarget(true, false);
			}
			return;
		}
		// An active IMGUI control owns the mouse, so no press, drag or click starts.
		if(GUIUtility.hotControl != 0) return;
		if(Input.GetMouseButtonDown(0))
		{
			exMousePosition = Input.mousePosition;
			mouseButtonDown = true;
			movement = 0f;
			if(!menuOpened) fWaitForMove = 0.1f;
		}
		
		if(mouseButtonDown)
		{
			// Adds the Manhattan pixel distance moved since the last frame. For example, moves of
			// (10,5) then (20,10) give 15 + 30 = 45, which passes 40, so the second frame pans by
			// its own delta. Panning also stops the long-press timer.
			movement += Mathf.Abs(exMousePosition.x - Input.mousePosition.x) + Mathf.Abs(exMousePosition.y - Input.mousePosition.y);
			if(movement > maxClickDistance && !menuOpened && !GUIClick)
			{
				IsoCameraMove.moveBy(exMousePosition.x - Input.mousePosition.x,
					exMousePosition.y - Input.mousePosition.y);
				fWaitForMove =-1;
			}
			exMousePosition = Input.mousePosition;
		}
		// The long press exists only on the player's own farm; elsewhere this block leaves the
		// rotate bar alone.
		if(Profile.MyFarm)
		{
		if(fWaitForMove > 0f)
		{
			if(!GUIClick) fWaitForMove += Time.deltaTime;
			// Past 0.9 the long press fires: the press is dropped, movement is pushed high,
			// windows close, and GetCurrentTarget runs in move mode.
			if(fWaitForMove > sumWhait)
			{
				fWaitForMove = -1f;
				DragRotateBar.instance.HideArrows();
				movement = byte.MaxValue;
				mouseButtonDown = false;
				closeAllInterfaces();
				GetCurrentTarget(false, true);
			}
			else if(fWaitForMove > whaitWhaitForMove)
			{
				// Progress runs from 0 at 0.3 to 1 at 0.9. For example, 0.6 gives (0.6 - 0.3) /
				// 0.6 = 0.5. The first frame only enables the bar and places it at the pointer.
				if(DragRotateBar.instance.isEnabled)
					DragRotateBar.instance.progress = ( fWaitForMove - whaitWhaitForMove ) / waitForMove;
				else
				{
					DragRotateBar.instance.Enabled(true);
					DragRotateBar.instance.SetCoord(Input.mousePosition);
				}
			}
		}
		else {
			DragRotateBar.instance.Enabled(false);
		}
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(mouseButtonDown)
			{
				// A click needs travel under maxClickDistance, no GUI press and no hidden-object
				// hit. HiddenObjectProcessor.hit runs only when the first two pass. Open windows
				// are closed instead of picking a target.
				if(movement < maxClickDistance && !GUIClick && !HiddenObjectProcessor.hit())
				{
					
					if(anyWindowOpened())
					{
						closeAllInterfaces();
					}
					else GetCurrentTarget(true, false);
				}
				fWaitForMove = -1f;
				mouseButtonDown = false;
				movement = 0f;
			}
			GUIClick = false;
		}
	}
	
	// Special camAtPos for Control class
	void camAtPos(GameObject go, bool needShowMenu, bool pMoving)
	{
	}
	
	/// <summary>
	/// Returns true when a target was taken. With pMoving (long press), a movable hit starts
	/// ControlMoveTarget and any other clickable is clicked. Without it, the hit is clicked only if
	/// canClick.
	/// </summary>
	public bool GetCurrentTarget( bool needShowMenu, bool pMoving )
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if(enableControl) closeAllInterfaces();
		RaycastHit hit = new RaycastHit();
		// The || short-circuits, so a later mask is raycast only when the earlier ones miss.
		if (Physics.Raycast (ray, out hit, 100f, childClickableMask)
		||	Physics.Raycast (ray, out hit, 100f, clickableMask)
		||	Physics.Raycast (ray, out hit, 100f, groundMask)) 
		{
			iClickable cl = null;
			
			GameObject myObject = hit.collider.gameObject;
			// A ground hit is resolved to the map object at that point. If that object's cell lies
			// in a closed terrain, the terrain becomes the target; with several such terrains, the
			// last in the list wins.
			if(hit.collider.gameObject.tag == "ground") 
			{
				GameObject mapObject = TheMap.GetObjectAtPoint(hit.point);
				if(mapObject != null)
				{
					// A missing component gives null, but a component that does not implement
					// iClickable makes this cast throw InvalidCastException.
					cl = (iClickable)(object)mapObject.gameObject.GetComponent<MonoBehaviour>();
					if(cl != null)
					{
						myObject = mapObject;
						MapObject mo = mapObject.GetComponent<MapObject>();
						if(mo != null)
						{
							foreach(closedTerrain terr in TheMap.instance.terrains)
							{
								if(terr.cellState(mo.pos.X, mo.pos.Y) == MapCellState.Closed)
								{
									myObject = terr.gameObject;
									cl = terr;
									Debug.Log("disabled yet");
								}
							}
						}
					}
				}
				else
				{
					Debug.Log("nothing found");
				}
			}
			else cl = (iClickable)(object)hit.collider.gameObject.GetComponent<MonoBehaviour>();
			
			// With control off, the target must pass training's ENTITY_GET_TARGET check, or
			// nothing happens.
			if(!enableControl && !Traning.changeState(EnableAction.ENTITY_GET_TARGET, myObject)) return false;
			if(cl != null) cl.AnimateClick();
			if(pMoving)
			{
				if(cl != null && cl.canMove())
				{
					ChangeCurrentTarget(myObject);
					ControlMoveTarget.Enable(false);
					return true;
				}
				else if (cl != null)
				{
					ChangeCurrentTarget(myObject);
					cl.OnClick();
					return true;
				}
				else
				{
					ChangeCurrentTarget(null);
					return false;
				}
			}
			else
			{
				if(cl != null && cl.canClick())
				{
					ChangeCurrentTarget(myObject);
					cl.OnClick();
					
					return true;
				}
			}
		}
		return false;
	}
	public void updateState(GameObject obj)
	{
		// Refreshes the task menu only when a menu is open, obj is the current target and the task
		// menu is active. Here init gets false, whereas the Show*Menu helpers pass true.
		if(menuOpened && currentTarget == obj)
		{
			EntityBase eb = obj.GetComponent<EntityBase>();
			TaskMenu tm = taskMenu.GetComponent<TaskMenu>();
			if(tm != null && tm.gameObject.activeSelf)
			{
				tm.init(eb, false);
			}
		}
	}
	public void leaveMenu()
	{
		// For a factory target, the held item's sowName becomes the job of the entity it is bound
		// to, and the task menu is refreshed; press state resets but windows stay open. Other
		// targets close everything and clear the target unless the MENU_LEAVE_EMPTY training step
		// returns true.
		if(currentTargetEntity.WhoAmI == EntityTypes.FACTORY)
		{
			if(activeItem != null && activeItem.myItem != null)
			{
				EntityBase eb = activeItem.myItem.GetComponent<EntityBase>();
				if(eb != null)
				{
					eb.setJob(activeItem.sowName);
					TaskMenu tm = taskMenu.GetComponent<TaskMenu>();
					tm.init(eb, true);
					Traning.changeState(EnableAction.MENU_LEAVE_ACTIVE, null);
				}
			}
			
			fWaitForMove = -1f;
			mouseButtonDown = false;
			
			movement = 0f;
		}
		else if(!Traning.changeState(EnableAction.MENU_LEAVE_EMPTY))
		{
			closeAllInterfaces();
			instance.ChangeCurrentTarget(null);
		}
	}
	
	/// <summary>
	/// Returns at the first visible window found. outerClick true, as Enable passes, leaves the
	/// timer bar out of the check.
	/// </summary>
	public bool anyWindowOpened(bool outerClick = false)
	{
		if(plantMenu && plantMenu.gameObject.activeSelf)
		{
			return true;
		}
		if(taskMenu && taskMenu.gameObject.activeSelf)
		{
			return true;
		}
		if(!outerClick && timerBar != null)
		{
			if(timerBar.gameObject.activeSelf)
			{
				return true;
			}
		}
		if(Store.instance && Store.instance.visible) 
		{
			return true;
		}
		if(StoreInc.instance && StoreInc.instance.visible) 
		{
			return true;
		}
		if(GUID.instance.blackScreen)
		{
			return true;
		}
		if(Board.instance && Board.instance.visible)
		{
			return true;
		}
		if(QuestWindow.instance != null && QuestWindow.instance.visible) return true;//quest window
		if(GUID.instance.buyTerrWND != null && GUID.instance.buyTerrWND.visible)
		{
			return true;
		}
		if(GUID.instance.repairWindow != null && GUID.instance.repairWindow.visible)
		{
			return true;
		}
		if(GUID.instance.Bank != null && GUID.instance.Bank.visible)
		{
			return true;
		}
		if(GUID.instance.friendsMenu != null && GUID.instance.friendsMenu.visible)
		{
			return true;
		}
		if (GUID.instance.storyWind!=null && GUID.instance.storyWind.visible) return true;
		if (GUID.instance.rateWnd!=null && GUID.instance.rateWnd.visible) return true;
		if (GUID.instance.casinoWindow!=null && GUID.instance.casinoWindow.visible)
			return true;
		if (GUID.instance.wharfWindow!=null && GUID.instance.wharfWindow.visible)
			return true;
		if (GUID.instance.wharfRewardWindow!=null && GUID.instance.wharfRewardWindow.visible)
			return true;
		if(GUID.instance.messageWindow != null && GUID.instance.messageWindow.visible) return true;

		if (Chestprocessor.windowVisible())
			return true;
		if (GUID.instance.presents != null && GUID.instance.presents.visible)
			return true;
		if(GUID.instance.bonusWindow != null && GUID.instance.bonusWindow.Visible)
			return true;

		if (SpecialOffer.offerVisible())
			return true;

		// Check Quest Window
		if(Friends.questWindowVisible())
			return true;

		if(QuitWindow.visible) return true;

		return false;
	}
	
	public void closeAllInterfaces()
	{
		// A held item is hidden and the seed menu's children are shown again.
		if(activeItem)
		{
			GUID.SeedMenu.visibleChilds(true);
			activeItem.Hide();
		}
		if(plantMenu)
		{
			plantMenu.gameObject.SetActive(false);
		}
		if(taskMenu && taskMenu.gameObject.activeSelf)
		{
			taskMenu.gameObject.SetActive(false);
		}
		if(timerBar)
		{
			timerBar.close();
		}
		if(GUID.Hint.visible) GUID.Hint.visible = false;
		
		menuOpened = false;
		
		if(Shop.instance && Shop.instance.visible)
		{
			GUID.instance.CloseShop();
		}
		if(Store.instance && Store.instance.visible)
		{
			GUID.instance.ShowStore(false);
		}
		if(StoreInc.instance && StoreInc.instance.visible)
		{
			GUID.instance.HideStoreInc();
		}
		if(Board.instance && Board.instance.visible)
		{
			GUID.instance.CloseBoard();
		}
		if(GUID.instance.blackScreen)
		{
			GUID.instance.blackScreen = false;
		}
		if(QuestWindow.instance != null && QuestWindow.instance.visible)// quest window
		{
			GUID.instance.hideMobQuest();
		}
		if(GUID.instance.buyTerrWND != null && GUID.instance.buyTerrWND.visible)
		{
			GUID.instance.hideTerrainWindow(false);
		}
		if(GUID.instance.repairWindow != null && GUID.instance.repairWindow.visible)
		{
			GUID.instance.repairWindow.visible = false;
		}
		if(GUID.instance.Bank != null && GUID.instance.Bank.visible)
		{
			GUID.instance.Bank.visible = false;
		}
		if(GUID.instance.friendsMenu != null && GUID.instance.friendsMenu.visible)
		{
			GUID.instance.callFriends(false);
		}
		if(GUID.instance.storyWind != null && GUID.instance.storyWind.visible)
		{
			GUID.instance.storyWind.visible = false;
		}
		if(GUID.instance.rateWnd != null && GUID.instance.rateWnd.visible)
		{
			GUID.instance.hideRateWindow();
		}
		if(Chestprocessor.windowVisible())
		{
			Chestprocessor.hideWindow();
		}
		if(GUID.instance.presents != null && GUID.instance.presents.visible)
		{
			GUID.instance.hidePresents();
		}
		if(GUID.instance.bonusWindow != null && GUID.instance.bonusWindow.Visible)
		{
			GUID.instance.bonusWindow.Visible = false;
		}
		if(GUID.instance.casinoWindow != null && GUID.instance.casinoWindow.visible)
		{
			GUID.instance.casinoWindow.visible = false;
		}
		if(GUID.instance.wharfWindow != null && GUID.instance.wharfWindow.visible)
		{
			GUID.instance.wharfWindow.visible = false;
		}
		if(GUID.instance.wharfRewardWindow != null && GUID.instance.wharfRewardWindow.visible)
		{
			GUID.instance.wharfRewardWindow.visible = false;
		}
		if(GUID.instance.messageWindow != null && GUID.instance.messageWindow.visible)
		{
			GUID.instance.messageWindow.visible = false;
		}
		if( SpecialOffer.offerVisible() ) {
			SpecialOffer.hideOffer();
		}
		if( Friends.questWindowVisible() ) {
			Friends.instance.hideQuestWindow();
		}
		if( QuitWindow.visible ) {
			QuitWindow.visible = false;
		}
		// Ending with Enable lets control return once nothing is open; GetCurrentTarget runs this
		// before each raycast while control is on.
		Enable();
	}
	
	/// <summary>
	/// Makes pFactory the target, hides hidden objects and stops the long-press timer. A BROKEN
	/// factory gets the timer bar; otherwise the plant menu opens, plus the task menu for
	/// factories. menuOpened becomes true if plantMenu.init succeeds or the task menu is active,
	/// and a failed init hides the plant menu.
	/// </summary>
	static public void ShowFactoryMenu(EntityBase pFactory)
	{
		HiddenObjectProcessor.instance.Hide();
		
		instance.menuOpened = false;
		instance.fWaitForMove = -1f;
		currentTargetEntity = pFactory;
		
		currentTarget = pFactory.gameObject;
		if(pFactory.currentState.plaintState == PlaintState.BROKEN)
		{
			NGUITools.SetActive(instance.timerBar.gameObject, true);
			instance.timerBar.init(currentTargetEntity);
			currentTargetEntity.AnimateClick();
			
		}
		else
		{
			instance.plantMenu.gameObject.SetActive(true);
			if(currentTargetEntity.WhoAmI == EntityTypes.FACTORY)
			{
				instance.taskMenu.gameObject.SetActive(true);
			}
			if(instance.plantMenu.init(pFactory))
			{
				instance.menuOpened = true;
			}
			else instance.plantMenu.gameObject.SetActive(false);
			if(instance.taskMenu.gameObject.activeSelf)
			{
				instance.taskMenu.init(currentTargetEntity, true);
				instance.menuOpened = true;
			}
		}
	}
	
	/// <summary>
	/// Follows the ShowFactoryMenu pattern and also centres the camera on the entity. A GROW state
	/// shows the timer bar instead of the plant menu.
	/// </summary>
	static public void ShowSimpleMenu(EntityBase pEntity)
	{
		
		HiddenObjectProcessor.instance.Hide();
		instance.menuOpened = false;
		instance.fWaitForMove = -1f;
		currentTargetEntity = pEntity;
		
		currentTarget = pEntity.gameObject;
		IsoCameraMove.SetTarget(pEntity.gameObject.transform.position);
		if(currentTargetEntity.ActionState() == PlaintState.GROW)
		{
			NGUITools.SetActive(instance.timerBar.gameObject, true);
			instance.timerBar.init(currentTargetEntity);
			currentTargetEntity.AnimateClick();
		}
		else
		{
			instance.plantMenu.gameObject.SetActive(true);
			if(instance.plantMenu.init(pEntity))
				instance.menuOpened = true;
			else instance.plantMenu.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Acts only on a MINE. BROKEN opens the repair window with "repair", and READY animates when
	/// ready for a table drop, then re-enables control. GROW shows the timer bar, and any other
	/// state opens the repair window with "mine".
	/// </summary>
	static public void ShowMineMenu(EntityBase pMine)
	{
		
		HiddenObjectProcessor.instance.Hide();
		instance.menuOpened = false;
		instance.fWaitForMove = -1f;
		currentTargetEntity = pMine;
		
		currentTarget = pMine.gameObject;
		
		if(currentTargetEntity.WhoAmI == EntityTypes.MINE)
		{
			if(currentTargetEntity.currentState.plaintState == PlaintState.BROKEN)
			{
				GUID.instance.showRepairWindow(currentTargetEntity, "repair");
			}
			else if(currentTargetEntity.currentState.plaintState == PlaintState.READY)
			{
				if(currentTargetEntity.IsReadyForDrop(DropType.TABLE))
				{
					currentTargetEntity.AnimateClick();
				}
				Enable();
			}
			else if(currentTargetEntity.currentState.plaintState == PlaintState.GROW)
			{
				NGUITools.SetActive(instance.timerBar.gameObject, true);
				instance.timerBar.init(pMine);
				currentTargetEntity.AnimateClick();
			}
			else GUID.instance.showRepairWindow(currentTargetEntity, "mine");
		}
	}
	
	/// <summary>
	/// Also drops any pending click or long press. A null target leaves currentTargetEntity as it
	/// was.
	/// </summary>
	public void ChangeCurrentTarget(GameObject newTarget)
	{
		if(!enableTargetChange) return;
		fWaitForMove = -1f;
		movement = 0f;
		mouseButtonDown = false;
		currentTarget = newTarget;
		
		if(currentTarget)
		{
			currentTargetEntity = currentTarget.GetComponent<EntityBase>();
		}
	}
	
	/// <summary>
	/// Must run as a coroutine. After 0.25 s it moves the camera to obj, makes obj the target and
	/// asks its first MonoBehaviour to show its menu. The as cast gives null instead of throwing
	/// when that component is not an iClickable.
	/// </summary>
	public System.Collections.IEnumerator delayChangeTarget(GameObject obj)
	{
		yield return new WaitForSeconds(0.25f);
		IsoCameraMove.SetTarget(obj, false, false);
		instance.ChangeCurrentTarget(obj);
		iClickable clc = obj.GetComponent<MonoBehaviour>() as iClickable;
		if(clc != null) clc.ShowMenu();
	}
}
