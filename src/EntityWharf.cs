/*
 * Runs a dock building on a repeating ship cycle of waiting for the ship, then a stay in which
 * tourists have tasks, with both deadlines kept as absolute Clocks.time values. Start waits for
 * Profile.loaded and then calls lounch, which reconciles saved deadlines with the current time.
 * After that, Update calls UpdateCurrentTimerAndStates about every half second to switch between
 * WAITING and TASK, drive ShipController's ship state and show or hide the tourists. MakeTask,
 * called per tourist, ends the stay early once every tourist is done. Timers and per-tourist
 * progress are saved and restored through Serialize and LoadParameters, and nothing runs until
 * ISWharfAvailable holds.
 */
using System;
using UnityEngine;
using System.Collections;


public class EntityWharf : EntityBase
{
    private const long SHIP_ARRIVAL_TIMER = 6 * 60 * 60; // 6 hours
    private const long SHIP_STAYING_TIMER = 6 * 60 * 60; // 6 hours
    public const int LEVEL_TO_OPEN = 11;
    /// <summary>
    /// Seconds a phase must have run before Update forces the ship into its state for that phase
    /// (AWAY while waiting, STOP while docked).
    /// </summary>
    private const int SHIP_FLOW_TIME = 25;
    private const float MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE = 60f;
    private const long TIME_TO_NOTIFY = 30 * 60;
    public static EntityWharf instance;
    /// <summary>
    /// Filled only by loadTourists from the children of the instantiated prefab; indexed in
    /// parallel with touristsTaskDone.
    /// </summary>
    [NonSerialized] public EntityTourist[] myTourists;
    public GameObject touristsPrefab;
    /// <summary>
    /// One done flag per tourist. The loops here index it with myTourists' indices, so it needs at
    /// least as many entries as there are tourists.
    /// </summary>
    public bool[] touristsTaskDone;
    WharfState wharfState;
    private bool isLoaded = false;
    private bool isUserNotifiedAdoutShipDeparture;
    public bool showArrivalNotification;
    private float updateTimer;
    enum WharfState { WAITING, TASK }


    /// <summary>
    /// long.MinValue means not set yet: Serialize omits the timers while either is unset, and
    /// OnLevelUp starts a first cycle only while the arrival is unset.
    /// </summary>
    private long nextArrivalTime = long.MinValue;
    private long nextEscapeTime = long.MinValue;

    public bool isTask
    {
        get
        {
            if (wharfState == WharfState.TASK)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Clears every done flag and calls execQuest(true) on each tourist, so the next stay starts
    /// with all tasks open.
    /// </summary>
    private void ResetTask()
    {
        for (int i = 0; i < myTourists.Length; i++)
        {
            touristsTaskDone[i] = false;
            myTourists[i].execQuest(true);
        }
    }

    /// <summary>
    /// Marks the given tourist done and counts the done flags in the same pass. A tourist that is
    /// not in the array, or one already marked, leaves the count unchanged. Example: with three
    /// tourists and two already done, the third call makes count 3, which shows the reward window.
    /// </summary>
    public void MakeTask(EntityTourist tourist)
    {
        int count = 0;
        for (int i = 0; i < myTourists.Length; i++)
        {
            if (tourist == myTourists[i])
                touristsTaskDone[i] = true;
            if (touristsTaskDone[i])
                count++;
        }

        if (count == myTourists.Length)
        {
            GUID.instance.wharfRewardWindow.visible = true;
            // Pulling the escape time back to now makes the next Update take the departure branch,
            // which sends the ship away and schedules the next arrival.
            nextEscapeTime = Clocks.time;
        }
    }

    /// <summary>
    /// Grants one of each of five items.
    /// </summary>
    public void GetReward()
    {
        PlayerItems.AddItem("metal", 1, gameObject);
        PlayerItems.AddItem("icon_saw", 1, gameObject);
        PlayerItems.AddItem("icon_pick", 1, gameObject);
        PlayerItems.AddItem("icon_axe", 1, gameObject);
        PlayerItems.AddItem("icon_shovel", 1, gameObject);
    }

    public static GameObject GetGameObject() { return instance.gameObject; }

    /// <summary>
    /// Registers the singleton and parks the ship away. SwitchTourists(false, false, true)
    /// instantiates the tourists if needed, relaunches each one and then deactivates it.
    /// </summary>
    public override void AfterWake()
    {
        instance = this;
        WhoAmI = EntityTypes.BUILDING;
        ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
        SwitchTourists(false, false, true);
    }

    public override void Show()
    {
        if (texturedObject != null && !texturedObject.activeSelf)
            texturedObject.SetActive(true);
    }

    public override void Hide()
    {
        if (texturedObject != null && texturedObject.activeSelf)
            texturedObject.SetActive(false);
    }

    /// <summary>
    /// Restores what Serialize writes. Timers are stored as strings and read with long.Parse, which
    /// throws on a malformed value. Either timer key sets isLoaded, so UpdateWharfNextTimers keeps
    /// the saved cycle instead of starting a new one.
    /// </summary>
    public override void LoadParameters(JSONObject data)
    {
        if (data.HasField("ID"))
            ID = data.GetField("ID").str;

        if (data.HasField("nextArrive"))
        {
            nextArrivalTime = long.Parse(data.GetField("nextArrive").str);
            isLoaded = true;
        }


        if (data.HasField("nextEscape"))
        {
            nextEscapeTime = long.Parse(data.GetField("nextEscape").str);
            isLoaded = true;
        }

        // Tourists must exist before their quest state can be written below.
        if (myTourists == null)
            loadTourists();
        for (int i = 0; i < touristsTaskDone.Length; i++)
        {
            // Keys run t0, t1 and so on. A value is either a bool string for a finished tourist or
            // a serialized ItemPrice holding an unfinished tourist's required item.
            string key = "t" + (i);
            if (data.HasField(key))
            {
                // When the value is not a bool, TryParse fails and the saved item is rebuilt as
                // the single required item of the tourist's wait state.
                if (!bool.TryParse(data.GetField(key).str, out touristsTaskDone[i]))
                {
                    EntityStateType wait = myTourists[i].GetStateByName("wait");
                    wait.requiredItems = new ItemPrice[1];
                    wait.requiredItems[0] = new ItemPrice(data.GetField(key));
                }
            }
            else
                myTourists[i].execQuest(true);
        }
    }

    void Start()
    {
        StartCoroutine(louncher());
    }

    /// <summary>
    /// Polls once per frame until the profile is loaded, so the timers are reconciled against
    /// loaded data.
    /// </summary>
    IEnumerator louncher()
    {
        while (!Profile.loaded) yield return null;
        lounch();
    }

    public override JSONObject Serialize()
    {
        var data = new JSONObject(JSONObject.Type.OBJECT);
        data.AddField("asset", gameObject.name);
        data.AddField("ID", ID);
        if (ISWharfAvailable)
        {
            // Both timers are written together or not at all, so a load never restores only one of
            // them.
            if (nextArrivalTime != long.MinValue && nextEscapeTime != long.MinValue)
            {
                data.AddField("nextArrive", nextArrivalTime.ToString());
                data.AddField("nextEscape", nextEscapeTime.ToString());
            }

            // Mirrors LoadParameters: a done tourist stores "True", and an unfinished one stores
            // the first required item of its wait state.
            for (int i = 0; i < touristsTaskDone.Length; i++)
            {
                if (touristsTaskDone[i])
                    data.AddField("t" + i, touristsTaskDone[i].ToString());
                else
                    data.AddField("t" + i, myTourists[i].GetStateByName("wait").requiredItems[0].serialize());
            }
        }
        return data;
    }

    public override void lounch(bool forcibly = false)
    {
        UpdateWharfNextTimers();
    }


    public override PlaintState ActionState()
    {
        return PlaintState.NONE;
    }

    public override bool setJob(string pName)
    {
        return false;
    }

    public override bool IsReadyForDrop(DropType dropType = DropType.FIELD)
    {
        return false;
    }

    public override void harvest()
    {
    }

    /// <summary>
    /// Setting the arrival to now makes the next WAITING update start the stay. boostPrice reads
    /// currentTimer, which only Update refreshes, so the charge still reflects the wait that
    /// remained before the boost.
    /// </summary>
    public override void boost()
    {
        nextArrivalTime = Clocks.time;
        if (boostPrice() != 0)
            PlayerItems.RemoveItem("ruby", boostPrice(), gameObject, "boost");
    }

    /// <summary>
    /// One ruby per whole 30 minutes left, plus one; the cast truncates. Examples: 3600 s left
    /// gives 3600/1800+1 = 3, and 100 s left gives 1. The boost is free during training.
    /// </summary>
    public override int boostPrice()
    {
        float remaining = currentTimer;
        if (Traning.Active)
            return 0;
        return (int)(remaining / (30 * 60) + 1);
    }

    /// <summary>
    /// Plays the first view of the first situation of the named state. An unknown name leaves
    /// currentState null and plays nothing.
    /// </summary>
    public override void ChangeState(string stateName)
    {
        currentState = GetStateByName(stateName);
        if (currentState != null)
        {
            PercentView pv = currentState.situations[0].views[0];
            if (pv != null)
            {
                playAnimation(pv, 0, false);
            }
        }
    }

    /// <summary>
    /// Reconciles the stored deadlines with the current time at launch. With nothing loaded, it
    /// starts a fresh cycle whose arrival is 21600 s from now and whose departure is 21600 s after
    /// that.
    /// </summary>
    private void UpdateWharfNextTimers()
    {

        if (!ISWharfAvailable)
            return;

        if (!isLoaded)
        {
            nextArrivalTime = Clocks.time + SHIP_ARRIVAL_TIMER;
            nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
            loadTourists();
            isLoaded = true;
            return;
        }

        if (Clocks.time < nextArrivalTime || Clocks.time < nextEscapeTime)
        {
            // Inside an active cycle, an arrival already passed means the ship is docked.
            if (nextArrivalTime <= Clocks.time)
            {
                wharfState = WharfState.TASK;
            }
            else
            {
                wharfState = WharfState.WAITING;
                ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
            }
        }
        else
        { // Что то ушло..

            ResetTask();
             
            // When both deadlines have passed, the schedule is advanced in steps of 43200 s, the
            // sum of the two 21600 s timers. Example: 50000 s past the old arrival gives 50000 %
            // 43200 = 6800, so tm = 36400.
            long tm = (43200 - ((Clocks.time - nextArrivalTime) % 43200));
            nextArrivalTime = Clocks.time + tm;

            // Continuing the example, 36400 - 21600 = 14800 > 0, so the ship counts as docked and
            // leaves at now+14800. With 30000 s elapsed instead, tm = 13200, which is below 21600,
            // so the ship is away until the new arrival.
            if (nextArrivalTime - SHIP_STAYING_TIMER > Clocks.time)
            {
                wharfState = WharfState.TASK;
                nextEscapeTime = nextArrivalTime - SHIP_STAYING_TIMER;
            }
            else
            {
                ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
                wharfState = WharfState.WAITING;
                nextEscapeTime = nextArrivalTime + SHIP_ARRIVAL_TIMER;
            }
        }
    }


    /// <summary>
    /// Progress through the current phase as a percentage. Both phases are divided by
    /// SHIP_ARRIVAL_TIMER, whose value equals the staying timer. Example: 5400 s left gives (1 -
    /// 5400/21600) * 100 = 75. The value goes above 100 once the deadline has passed.
    /// </summary>
    public override float percent
    {
        get
        {
            float diff;
            if (wharfState == WharfState.TASK)
            {
                diff = nextEscapeTime - Clocks.time;
                return (1 - (diff / SHIP_ARRIVAL_TIMER)) * 100;
            }
            else
            {
                diff = nextArrivalTime - Clocks.time;
                return (1 - (diff / SHIP_ARRIVAL_TIMER)) * 100;
            }
        }
    }
    /// <summary>
    /// Time left to the current phase's deadline, or an empty string once that deadline has passed.
    /// </summary>
    public override string timeToReady()
    {

        float diff = 0;
        if (wharfState == WharfState.TASK)
        {
            diff = nextEscapeTime - Clocks.time;
        }
        else
        {
            diff = nextArrivalTime - Clocks.time;
        }
        if (diff < 0)
            return string.Empty;
        else return Clocks.secToStr(diff);
    }

    /// <summary>
    /// Always makes sure the tourists exist first. Enabling activates only unfinished tourists and
    /// puts each into its "start" state, relaunching it first when reset is true.
    /// </summary>
    public void SwitchTourists(bool enable, bool onlyHide = false, bool reset = false)
    {
        loadTourists();
        if (enable)
        {
            for (int i = 0; i < myTourists.Length; i++)
            {
                if (!touristsTaskDone[i])
                {
                    myTourists[i].gameObject.SetActive(true);
                    if (reset)
                    {
                        myTourists[i].lounch(true);
                        myTourists[i].ChangeState("start");
                    }
                    else
                        myTourists[i].ChangeState("start");
                    myTourists[i].Show();
                }
            }
        }
        else
        {
            for (int i = 0; i < myTourists.Length; i++)
            {
                if (reset)
                    myTourists[i].lounch(true);
                if (onlyHide)
                {
                    myTourists[i].Hide();
                    return;
                }
                else
                    myTourists[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits 0.7 s and then activates unfinished tourists that are still inactive, one per frame.
    /// The activeSelf check skips tourists that the docked branch of Update has already shown.
    /// </summary>
    public IEnumerator SwitchOnTouristsCoroutine()
    {
        yield return new WaitForSeconds(0.7f);
        for (int i = 0; i < myTourists.Length; i++)
        {
            if (!touristsTaskDone[i] && !myTourists[i].gameObject.activeSelf)
            {
                myTourists[i].gameObject.SetActive(true);
                myTourists[i].lounch(true);
                myTourists[i].ChangeState("start");
                myTourists[i].Show();
            }
            yield return null;
        }
    }

    /// <summary>
    /// Brings the tourists in and, when showArrivalNotification is set, opens the arrival message.
    /// </summary>
    public void OnShipStop()
    {
        StartCoroutine(SwitchOnTouristsCoroutine());
        if (showArrivalNotification)
        {
            GUID.instance.messageWindow.init("SHIP_NAME", "WHARF_ARR_MSG", "WHARF_SHOW", instance.gameObject);
            GUID.instance.messageWindow.visible = true;
        }
    }

    /// <summary>
    /// Advances the cycle. Each branch refreshes currentTimer, which boostPrice reads. It corrects
    /// a ship state left over from the other phase, and it flips the phase once its deadline is
    /// reached.
    /// </summary>
    private void UpdateCurrentTimerAndStates()
    {
        if (wharfState == WharfState.WAITING)
        {
            currentTimer = nextArrivalTime - Clocks.time;

            // Waiting time elapsed is measured as SHIP_STAYING_TIMER minus the time left to
            // arrival. The ship is forced away only after more than 25 s of waiting.
            if (ShipController.Instance.GetShipState() != ShipController.ShipState.AWAY && (SHIP_STAYING_TIMER - (nextArrivalTime - Clocks.time) > SHIP_FLOW_TIME))
            {
                SwitchTourists(false, false, false);
                ShipController.Instance.SetShipState(ShipController.ShipState.AWAY);
                ResetTask();
            }

            if (Clocks.time >= nextArrivalTime)
            {
                ResetTask();
                ShipController.Instance.SetShipState(ShipController.ShipState.ARRIVING);
                wharfState = WharfState.TASK;
                // The departure is computed from the scheduled arrival, not from now, so a late
                // update does not shift the cycle.
                nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
                if (GUID.instance.wharfWindow.gameObject.activeSelf)
                    WharfWindow.instance.visible = false;
            }
        }
        else
        {
            currentTimer = nextEscapeTime - Clocks.time;

            // Если корабль находится на корректной позиии и он уже не в состоянии STAY - включаем туристов
            if (ShipController.Instance.GetShipState() != ShipController.ShipState.STOP &&
            (SHIP_STAYING_TIMER - (nextEscapeTime - Clocks.time) > SHIP_FLOW_TIME) && nextEscapeTime >= Clocks.time)
            {
                ShipController.Instance.SetShipState(ShipController.ShipState.STOP);
                SwitchTourists(true, false, true);
            }

            if (Clocks.time >= nextEscapeTime)
            {
                SwitchTourists(false, false, false);
                wharfState = WharfState.WAITING;
                // The next arrival is likewise based on the escape time. After MakeTask sets the
                // escape time to now, the ship returns SHIP_ARRIVAL_TIMER later.
                nextArrivalTime = nextEscapeTime + SHIP_ARRIVAL_TIMER;
                isUserNotifiedAdoutShipDeparture = false;
                ShipController.Instance.SetShipState(ShipController.ShipState.DEPARTURE);
                ResetTask();
                if (GUID.instance.wharfWindow.gameObject.activeSelf)
                    WharfWindow.instance.visible = false;
            }

            // Notifies the player once when between 60 s and 30 min remain. The message itself
            // appears 60 s later. The flag is cleared when the ship leaves, so this happens once per
            // stay.
            long timeLeft = nextEscapeTime - Clocks.time;
            if (!isUserNotifiedAdoutShipDeparture && timeLeft > MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE && timeLeft < TIME_TO_NOTIFY)
            {
                StartCoroutine(NotifyUserAboutDeparture());
                isUserNotifiedAdoutShipDeparture = true;
            }
        }
    }

    /// <summary>
    /// Waits the minimum notice time before showing the departure message.
    /// </summary>
    IEnumerator NotifyUserAboutDeparture()
    {
        yield return new WaitForSeconds(MIN_TIME_TO_NOTIFY_USER_ABOUT_DEPARTURE);
        GUID.instance.messageWindow.init("SHIP_NAME", "WHARF_DEP_MSG", "CLOSE", null);
        GUID.instance.messageWindow.visible = true;
    }

    /// <summary>
    /// Throttles cycle checks to roughly every 0.5 s of frame time. Until a cycle has been set up,
    /// nothing happens.
    /// </summary>
    void Update()
    {
        updateTimer += Time.deltaTime;
        if (updateTimer < 0.5f)
            return;
        updateTimer = 0f;
        if (isLoaded && ISWharfAvailable)
            UpdateCurrentTimerAndStates();
    }

    public override void NextState()
    {
        // not used
    }

    public override bool revert
    {
        get; set;
    }
    public override void stop()
    {
        //not used
    }

    public override void AttachToParent()
    {
        // not used
    }
    public override void ChangeViewState(AnimationSituation pSituation)
    {
        //not used
    }
    public override void placed() { afterPlaced(); }

    /// <summary>
    /// Starts the first cycle when the level requirement is first met and no arrival was ever
    /// scheduled. Tourists are not loaded here.
    /// </summary>
    public void OnLevelUp()
    {
        if (!ISWharfAvailable)
            return;

        if (nextArrivalTime == long.MinValue)
        {
            nextArrivalTime = Clocks.time + SHIP_ARRIVAL_TIMER;
            nextEscapeTime = nextArrivalTime + SHIP_STAYING_TIMER;
            wharfState = WharfState.WAITING;
            isLoaded = true;
        }
    }

    public override void OnClick()
    {
        if (ISWharfAvailable)
        {
            // In training, boostPrice is 0 and the arrival is put 10 s ahead, so the ship comes
            // almost at once without any charge.
            if (Traning.Active)
            {
                boost();
                nextArrivalTime += 10;
            }

            Traning.changeState(EnableAction.WHARF_CLICK);
            GUID.instance.wharfWindow.visible = true;
        }
        else
            GUID.instance.closedBuilding(LEVEL_TO_OPEN);
    }

    public override void ShowMenu()
    {
    }

    /// <summary>
    /// Requires Profile.MyFarm and a player level of at least LEVEL_TO_OPEN.
    /// </summary>
    bool ISWharfAvailable
    {
        get
        {
            return Profile.MyFarm && Player.instance.level >= LEVEL_TO_OPEN;
        }
    }

    /// <summary>
    /// Instantiates the tourists prefab only once, under the scene root at zero local position and
    /// unit scale. GetComponentsInChildren(true) also collects inactive tourists, so repeated calls
    /// return without doing anything.
    /// </summary>
    void loadTourists()
    {
        if (gTourists == null)
        {
            gTourists = (GameObject)Instantiate(touristsPrefab);
            gTourists.transform.parent = Scene.instance.transform;
            gTourists.transform.localScale = Vector3.one;
            gTourists.transform.localPosition = Vector3.zero;
            myTourists = gTourists.GetComponentsInChildren<EntityTourist>(true);
        }

    }

    GameObject gTourists;
}
