/*
 * Runs a shop building on the map as a state machine and restores it from saved JSON.
 * LoadParameters calls stop, then reads the ID, the active quest (copying its required items into
 * lastSet), the worker slots, the state and the timer, and ends with lounch. lounch either enters
 * the default state or redraws the restored one. ChangeState sets currentTimer to 0, and
 * UpdateState turns that 0 into an absolute deadline or -1. Update polls the deadline about twice
 * a second and calls NextState once it passes. Player clicks go through ShowMenu, which, depending
 * on the state, hands the quest to the car, opens a window, moves the camera or shows the timer
 * bar; Serialize writes the same keys LoadParameters reads.
 */
using UnityEngine;
using System.Collections.Generic;
using MovementEffects;

public class EntityShop : EntityBase
{
    /// <summary>
    /// The view now playing. Every state or situation change sets it to null, so ChangeViewState
    /// and OnAnimationComplete start again from views[0].
    /// </summary>
    [System.NonSerialized]
    private PercentView currentView;

    /// <summary>
    /// Collects frame time so that Update checks the timer at most about every half second.
    /// </summary>
    private float myDeltaTime = 0f;

    public BageBase bage;
    public string[] myGoods;
    public int workNum = 3;
    /// <summary>
    /// Worker slots: there are three by default, and an empty string marks a free slot. Both
    /// LoadParameters and Serialize loop over Length, using the keys "Worker0", "Worker1" and so
    /// on.
    /// </summary>
    public string[] workerIDs = new string[] { string.Empty, string.Empty, string.Empty };
    public QuestType currentQuest;
    public Vector3 spriteShift;
    public Vector2 drawScale;
    /// <summary>
    /// Holds the required items of the loaded quest. LoadParameters clears it at the start of each
    /// load so that items from an earlier load do not pile up; the list must already exist, because
    /// Clear is called on it directly.
    /// </summary>
    public List<ItemPrice> lastSet;


    private int timer = -1;
  
    /// <summary>
    /// Hides the badge icons when there is no state or the state has no iconName, and shows that
    /// icon otherwise. lounch and ChangeState call it last, so the badge follows the current state;
    /// with no bage it does nothing.
    /// </summary>
    private void SwitchBage()
    {
        if (bage != null)
        {
            if(currentState == null)
            { bage.switchIconsOff(); }
            else
            { 
                if (string.IsNullOrEmpty(currentState.iconName))
                { bage.switchIconsOff(); }
                else
                { bage.switchIconsOn(currentState.iconName); }
            }
        }
    }

    public override void AfterWake()
    {}

    #region BasicStuff

    public override void lounch(bool forcibly = false)
    {
        // Repeat calls are ignored unless forcibly is true. LoadParameters calls stop first, which
        // clears lounched, so the lounch at the end of a load always runs.
        if (lounched && !forcibly) return;

        lounched = true;
        // A missing or unnamed state means none was restored, so the default state is entered and
        // gets a fresh timer. A restored state is only redrawn, which keeps the currentTimer
        // loaded with it.
        if (currentState == null || currentState.name == string.Empty)
        { ChangeState(defaultState); }
        else
        { OnStateUpdate(AnimationSituation.DEFAULT); }
        SwitchBage();
    }
    public override void stop()
    {
        lounched = false;

        // Once state and situation are null, OnStateUpdate returns early, and the next lounch
        // falls back to defaultState unless a state is restored in between.
        currentState = null;
        currentSituation = null;
    }

    public override void AttachToParent()
    { }

    public override void LoadParameters(JSONObject data)
    {
        //clear inner vars to load new scene
        stop();

        lastSet.Clear();

        #region Common Info

        if (data.HasField("ID"))
        { ID = data.GetField("ID").str; }

        #endregion

        #region activeQuest

        if (data.HasField("activeQuest"))
        {
            // activeQuest and shopWorkers are stored as JSON text inside a string field, so they
            // are parsed a second time here. Serialize writes them with print() to match.
            JSONObject jsAjob = new JSONObject(data.GetField("activeQuest").str);
            currentQuest = new QuestType(jsAjob);

            foreach (QuestItem i in currentQuest.requiredItems)
            {
                lastSet.Add(new ItemPrice(i.itemName, i.count));               
            }
        }
        else
        {
            currentQuest = null;
            }

        #endregion

        #region shopWorkers

        if (data.HasField("shopWorkers"))
        {
            JSONObject js = new JSONObject(data.GetField("shopWorkers").str);
            for (int i = 0; i < workerIDs.Length; i++)
            {
                // Slots with no key in the data keep their earlier value; a slot whose key is
                // present is overwritten.
                if (js.HasField("Worker" + i))
                {
                 workerIDs[i] = js.GetField("Worker" + i).str;
                 if(workerIDs[i] != string.Empty)
                 {
                     // A worker ID is kept only if Friends.instance.friends has it, and then that
                     // friend's works count goes up by one for each slot it holds. For example, a
                     // friend in "Worker1" who already had works 1 ends with 2. An unknown ID is
                     // blanked.
                     if(Friends.instance.friends.ContainsKey(workerIDs[i]))
                     { Friends.instance.friends[workerIDs[i]].works++; }
                     else
                     {
                        workerIDs[i] = string.Empty;
                     }
                 }

                }
            }
        }
        else
        {
            for(int i = 0; i < workerIDs.Length; i++)
            { workerIDs[i] = string.Empty; }
        }

        #endregion

        if (data.HasField("state"))
        {
            currentState = GetStateByName(data.GetField("state").str);
            currentSituation = null;
            if (data.HasField("stateVals"))
            {
                
                // stateVals is passed to unserialize as a JSON object, the same form in which
                // Serialize writes it.
                currentState.unserialize(data.GetField("stateVals"));
            }
        }
        if (data.HasField("timer"))
        { if (data.GetField("timer").str != string.Empty) currentTimer = long.Parse(data.GetField("timer").str); }


        lounch();
    }

    #region serialize
    /// <summary>
    /// Serializing current "Resource" state
    /// </summary>
    public override JSONObject Serialize()
    {
        JSONObject js = new JSONObject(JSONObject.Type.OBJECT);

        #region Default data

        //ASSET
        js.AddField("asset", gameObject.name);

        //ID
        js.AddField("ID", ID);

        #endregion

        

        #region workers

        JSONObject jsW = new JSONObject(JSONObject.Type.OBJECT);
        for (int i = 0; i < workerIDs.Length; i++)
        {
            jsW.AddField("Worker" + i, workerIDs[i]);
        }
        // Stored as printed text, not as a nested object, to match the second parse in
        // LoadParameters.
        js.AddField("shopWorkers", jsW.print());

        #endregion
     
        if(currentQuest != null)
        {
            js.AddField("activeQuest", currentQuest.serialize(false).print());
        }

        #region state

        if (currentState != null)
        {
            js.AddField("state", currentState.name);
            js.AddField("stateVals",currentState.serialize());
        }

        // A timer of 0, meaning the deadline is set on the next UpdateState, is saved as "-5".
        // After loading, that negative value is neither 0 nor -1, so UpdateState does not compute
        // a deadline from it and Update does not fire it.
        if (currentTimer == 0)
        { js.AddField("timer", "-5"); }
        else
        { js.AddField("timer", currentTimer.ToString()); }

        #endregion

        return js;
    }

    #endregion LoadParams


    //Slow down the timer checking
    private void Update()
    {
        if (!lounched) return;
        myDeltaTime += Time.deltaTime;
        if (myDeltaTime < 0.5f) return;
        myDeltaTime = 0f;
        // Only a positive timer is an absolute deadline. For example, a 60-second state entered at
        // Clocks.time 1000 gets 1060, and the first check after time passes 1060 notifies
        // training, sets the timer to -1 and advances the state.
        if (currentTimer > 0)   //Boosted work
            if (currentTimer < Clocks.time) //Time less then current
            {
                Traning.changeState(EnableAction.ENTITY_TIMER_END, this.gameObject);
                currentTimer = -1; //Timer clear
                NextState(); //NextState
            }
    }


    // inherited from IRevertable
    
    // Flag save info for revert operation
    public override bool revert
    {
        get;
        set;
    }

    #endregion BasicStuff

   
    /// <summary>
    /// Update plant state
    /// </summary>
    public void UpdateState(bool action, bool success, AnimationSituation pSituation)
    {
        // A currentTimer of 0 means the state was just entered. A positive state timer then
        // becomes Clocks.time plus that timer; otherwise it becomes -1, meaning there is nothing
        // to wait for. With -1, a successful action advances at once through NextState, which
        // re-enters UpdateState through ChangeState. ChangeState itself passes success false, so a
        // state with no timer waits for OnSuccess.
        if (states.Length == 0) return;
        if (currentTimer == 0)
        {
            if (currentState.timer > 0)
                { currentTimer = Clocks.time + currentState.timer; }
                else
                { currentTimer = -1; }
        }

   
        if (currentTimer == -1)
        {
            if (success)
            {
                NextState();
            }
        }

        OnStateUpdate(pSituation);
    }
    
    /// <summary>
    /// Update resource state
    /// </summary>
    public void OnStateUpdate(AnimationSituation pSituation)
    {
        // Does nothing without a state; otherwise it shows the object, picks the view for
        // pSituation and tells Control about the change.
        if (currentState == null) return;
        Show();

        ChangeViewState(pSituation);      
        

        if (this.gameObject != null)
        {
            if (Control.instance != null)
            {
                Control.instance.updateState(this.gameObject);
            }
        }
    }

    private ItemPrice[] getPrice(string pName)
    {
        EntityStateType newState = GetStateByName(pName);
        if (newState.requiredItems.Length > 0)
        {
            //check all items count
            foreach (ItemPrice i in newState.requiredItems)
            {
                if (PlayerItems.itemCount(i.typeName) < i.count)
                { return newState.requiredItems; }
            }
            //return null if all items are availible
            foreach (ItemPrice i in newState.requiredItems)
            {
                PlayerItems.RemoveItem(i.typeName, i.count, this.gameObject,"seed");
            }
        }
        return null;
    }

    public override bool setJob(string pName)
    {
        return false;
    }

    public override int boostPrice()
    {
        // The price is 0 when no deadline is running, when fewer than Game.freeSpeedUpTime seconds
        // are left, or when training does not allow COST_BOOST_PRICE.
        if (this.currentTimer < 1) return 0;
        float sec = currentTimer - Clocks.time;
        if (sec < Game.freeSpeedUpTime) return 0;
        if (Traning.isEnabled(EnableAction.COST_BOOST_PRICE,string.Empty))
        {
            // The price is one ruby plus one for each full 1800 seconds left, rounded down: 2700
            // seconds gives 1.5 + 1, which truncates to 2.
            return (int)((sec / 1800) + 1.0f);
        }
        return 0;
    }

    public override void boost()
    {
        int currency = PlayerItems.itemCount("ruby");
        int bp = boostPrice();
        string prod = currentProduct();
        if (currency >= bp)
        {
            try
            {
                // Analytics only. A BROKEN state with no product is logged as a construction
                // speed-up, and a state with a product as a production speed-up, both generally
                // and under the product's name. Any exception while logging is caught so that the
                // boost still goes ahead.
                if (currentState != null && currentState.plaintState == PlaintState.BROKEN && prod == string.Empty)
                {
                    MimeniaFlurry.log("Monetization - Speed-up Construction", MimeniaFlurry.str("Building ID", name) + MimeniaFlurry.num("Rubies", bp) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
                }
                else
                {
                    if (prod != string.Empty)
                    {
                        MimeniaFlurry.log("Monetization - Speed-up Production", MimeniaFlurry.str("Resource ID", prod) + MimeniaFlurry.num("Rubies", bp) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
                        MimeniaFlurry.log("Monetization - Speed-up Production - " + prod, MimeniaFlurry.str("Resource ID", prod) + MimeniaFlurry.num("Rubies", bp) + MimeniaFlurry.userLevel() + MimeniaFlurry.userCoins() + MimeniaFlurry.userRubies() + MimeniaFlurry.totalTime() + MimeniaFlurry.levTime());
                    }
                }
            }
            catch
            {
                Debug.LogError("Error log when boost");
            }

            PlayerItems.RemoveItem("ruby", bp, this.gameObject, "boost");

            Control.Enable();
            // Setting the deadline one second ahead lets the next Update poll finish the state
            // through NextState.
            currentTimer = Clocks.time + 1;

            StoryList.speedUp(prod);
            Sections.changed = true;
        }
        else
        {
            // Not enough rubies: a coroutine reports the shortfall, bp minus currency. Training is
            // notified in both cases.
            StartCoroutine(GUID.instance.notEnoughtDelay("ruby", bp - currency,"Speed-up"));
        }       
        Traning.changeState(EnableAction.ENTITY_BOOST, null);
    }

    /// <summary>
    /// Change state of Entity
    /// </summary>
    /// <param name="stateName"></param>
    public override void ChangeState(string stateName)
    {
        // Ignored for an entity with no states. Resetting the timer to 0 and the view and
        // situation to null makes UpdateState set a new deadline and ChangeViewState pick a new
        // situation. Quests are rechecked only once the profile is loaded, GUID exists and
        // QUEST_CHECK is enabled.
        if (states.Length == 0) return;

        currentState = GetStateByName(stateName);

        currentTimer = 0;
        currentView = null;
        currentSituation = null;

        UpdateState(false, false, AnimationSituation.NONE);
        
        if (Profile.loaded && GUID.instance != null)
        {
            if (Traning.isEnabled(EnableAction.QUEST_CHECK, string.Empty))
            {
                Sections.changed = true;
                GUID.instance.facedQList.checkAll(false);
            }
        }
        SwitchBage();
    }

    public override PlaintState ActionState()
    {
        // NONE, EMPTY and READY pass through unchanged. SOW reports GROW while a deadline is
        // pending and READY otherwise. Every other plaintState, BROKEN included, reports GROW.
        if (this.currentState == null || this.currentState.plaintState == PlaintState.NONE) return PlaintState.NONE;
        else if (this.currentState.plaintState == PlaintState.EMPTY) return PlaintState.EMPTY;
        else if (this.currentState.plaintState == PlaintState.READY) return PlaintState.READY;
        else if (this.currentState.plaintState == PlaintState.SOW)
        {
            if (this.currentTimer > 0) return PlaintState.GROW;
            else return PlaintState.READY;
        }
        else return PlaintState.GROW;
    }

    //Next resource state
    public override void NextState()
    {
        if (currentState == null) return;
        // Nothing happens when there is no nextState, and a state that names itself as next is not
        // re-entered, so its timer is not reset.
        if (currentState.nextState != string.Empty)
        {
            if (currentState.nextState == currentState.name) return;
            ChangeState(currentState.nextState);
        }
    }

    /// <summary>
    /// Find ResourceSituation by name or get first with AnimationSituation.DEFAULT, or get random result
    /// </summary>
    public static SituationView getSituation(EntityStateType state, string pName, AnimationSituation pSit = AnimationSituation.NONE, SituationView cs = null)
    {
        // The first situation matching a non-empty pName or a non-NONE pSit is returned at once.
        // Otherwise the last DEFAULT situation seen is kept. AutoChangeType only decides when no
        // DEFAULT exists: RANDOM makes a weighted pick, SERIESLY steps from cs, and any other type
        // returns null.
        SituationView result = null;
        if (state == null) return null;
        foreach (SituationView s in state.situations)
        {
            if ((s.name == pName && pName != string.Empty) || (s.situation == pSit && pSit != AnimationSituation.NONE))
            { 
                return s; 
            }
            else if (s.situation == AnimationSituation.DEFAULT)
            {
                result = s;
            }
        }
        if (result == null)
        {
            if (state.AutoChangeType == changeViewType.RANDOM)
            {
                // roll is 0..98. With chances 30 and 70, roll below 30 picks the first and anything
                // else the second. If the weights do not exceed roll, the first weighted situation
                // is used.
                int roll = UnityEngine.Random.Range(0, 99);
                int chanceSum = 0;
                SituationView firstWeighted = null;
                for (int i = 0; i < state.situations.Length; i++)
                {
                    SituationView s = state.situations[i];
                    // Situations with zero chance never take part. If the total weight never
                    // exceeds roll, for example chances 20 and 10 against a roll of 50, the first
                    // weighted situation is returned.
                    if (s.AutoUseChance > 0)
                    {
                        if (firstWeighted == null) firstWeighted = s;
                        chanceSum += s.AutoUseChance;
                        if (chanceSum > roll)
                        {
                            return s;
                        }
                    }
                }
                if (firstWeighted != null) return firstWeighted;
                if (result != null) return result;
                if (state.situations.Length > 0) return state.situations[0];
            }
            else if (state.AutoChangeType == changeViewType.SERIESLY)
            {
                if (cs != null)
                {
                    // The loop stops one short of the end so that i + 1 stays in range. When cs is
                    // the last situation or is not found, the sequence wraps to index 0.
                    for (int i = 0; i < state.situations.Length - 1; i++)
                    {
                        if (state.situations[i] == cs) return state.situations[i + 1];
                    }
                }
                return state.situations[0];
            }
        }

        return result;
    }

    public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
    {
        return false;
    }

    public override void harvest()
    {
        if (currentQuest == null) return;

        // The car takes the quest only while idle. Otherwise the shop window closes and
        // the camera follows the car.
        if (GUID.instance.Car.carState == carStateEnum.IDLE)
        {
            GUID.instance.Car.setQuest(currentQuest, carDestEnum.SHOP_MONEY);
            // Moving to "sleep" while the quest has onWay set is what moneyOnWay looks for when it
            // finds this shop again.
            ChangeState("sleep");
            Sections.changed = true;
        }
        else
        {
            TownShop.instance.visible = false;
            IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false);
        }
    }

    /// <summary>
    /// The quest of a shop whose money the car was fetching when the game closed (the shop asleep
    /// with its quest on the way), or null.
    /// </summary>
    public static QuestType moneyOnWay()
    {
        // GetComponentsInChildren skips inactive objects, and the first match in hierarchy order
        // is returned.
        foreach (EntityShop shop in Sections.instance.GetComponentsInChildren<EntityShop>())
        {
            if (shop.currentState != null && shop.currentState.name == "sleep" && shop.currentQuest != null && shop.currentQuest.onWay)
                return shop.currentQuest;
        }
        return null;
    }

    public void OnSuccess(ItemPrice[] requiredItems)
    {
        // Takes each required item from the player, then reports a successful action. The state
        // advances at once only when no deadline is pending, that is when the timer is -1.
        foreach (ItemPrice rp in requiredItems)
        {
            PlayerItems.RemoveItem(rp.typeName, rp.count, this.gameObject,"seed");
        }
        UpdateState(true, true, AnimationSituation.HARVEST);
    }

    /// <summary>
    /// Makes a resource visible on the map
    /// </summary>
    public override void Show()
    {
        if (texturedObject && !texturedObject.activeSelf)
        { texturedObject.SetActive(true); }
    }
    /// <summary>
    /// Hides a resource from the map
    /// </summary>
    public override void Hide()
    {
        if (texturedObject && texturedObject.activeSelf)
        { texturedObject.SetActive(false); }
    }

    private void OnAnimationComplete()
    {
        // With TODEFAULT, a situation that is not DEFAULT goes back to the DEFAULT one and plays
        // its first view. Otherwise nothing happens while a view is set; only a null currentView,
        // cleared by a state or situation change, starts views[0] again.
        if (currentState.AutoChangeType == changeViewType.TODEFAULT && currentSituation.situation != AnimationSituation.DEFAULT)
        { 
            currentSituation = getSituation(currentState, string.Empty, AnimationSituation.DEFAULT);
        }
        else if (currentView != null)
        { 
            return;
        }

        currentView = currentSituation.views[0];
        // A view with an empty name, or one whose playAnimation returns false, hides the object.
        if (currentView.name != string.Empty)
        {
            if (playAnimation(currentView))
            { Show(); }
            else
            { Hide(); }
        }
        else
        { Hide(); }
  
    }

    public override void ChangeViewState(AnimationSituation pSituation)
    { 
        // A new situation is looked up only when none is set or a different non-NONE situation is
        // asked for, so NONE keeps the current one. After ChangeState has cleared it, NONE falls
        // back to the DEFAULT situation or to the AutoChangeType choice.
        if (currentSituation == null || (currentSituation.situation != pSituation && pSituation != AnimationSituation.NONE))
        {      
            currentSituation = getSituation(currentState, string.Empty, pSituation);
            currentView = null;
        }
        
        if (currentSituation != null)
        {
            // views[0] is replayed on every call, and its sound plays only when the view asks for
            // it and sounds are enabled.
            currentView = currentSituation.views[0];
            if (currentView.name != string.Empty)
            {
                if (currentView.playSound && SoundControl.instance.enableSounds)
                { audio.Play(); }

                if (playAnimation(currentView))
                { Show(); }
                else
                { Hide(); }
            }
            else
            { Hide(); }       
        }
    }


    public string currentProduct()
    {
        // Returns the first drop item that is neither coin nor ruby, or an empty string. boost
        // uses the empty case to log a construction speed-up instead of a production one, and
        // passes the value to StoryList.speedUp.
        if (currentState == null || currentState.dropItems == null) return string.Empty;
        foreach (EntityDropItem edi in currentState.dropItems)
        {
            if (edi.itemType != "coin" && edi.itemType != "ruby")
                return edi.itemType;
        }
        return string.Empty;
    }

    public override void placed()
    {
        afterPlaced();
    }

    public override void OnClick()
    {
        if (currentState == null) return;
        ShowMenu();
    }

    public override void ShowMenu()
    {
        // READY hands the quest to the car only when the car is idle, but the camera follows the
        // car either way. GROW moves the camera only when the car is busy on a SHOP_PRODUCT trip
        // whose myWay matches this shop's name, and shows the timer bar otherwise. Other states
        // fall back to ActionState: GROW, which includes SOW with a pending timer, follows the
        // car, and EMPTY opens the town shop.
        if (currentState.plaintState == PlaintState.BROKEN)
        {
            GUID.instance.showRepairWindow(this, "repair");
        }
        else if (currentState.plaintState == PlaintState.READY)
        {
            if (GUID.instance.Car.carState == carStateEnum.IDLE)
            {
                harvest();
            }
            IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false);
            Control.cameraSentToCar = true;
        }
        else if (currentState.plaintState == PlaintState.GROW)
        {
            if (GUID.instance.Car.carState != carStateEnum.IDLE && GUID.instance.Car.dest == carDestEnum.SHOP_PRODUCT && GUID.instance.Car.myWay.name == name)
            {
                IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false);
                Control.cameraSentToCar = true;
            }
            else
            {
                NGUITools.SetActive(Control.instance.timerBar.gameObject, true);
                Control.instance.timerBar.init(this); 
            }
        }
        else if (ActionState() == PlaintState.GROW)
        {
            IsoCameraMove.SetTarget(GUID.instance.Car.gameObject, false);
            Control.cameraSentToCar = true;
        }
        else if (ActionState() == PlaintState.EMPTY)
        {
            GUID.instance.showTownShop(this);
            IsoCameraMove.SetTarget(transform.position);
        }
    }
}
