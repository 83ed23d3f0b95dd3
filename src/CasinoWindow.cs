/*
 * Runs the three-reel slot machine window. StartSpin asks CasinoGameLogic.MakeSpin to accept a
 * spin and switches the shared state to SPIN. Update then scrolls each reel's real and fake
 * strips, starting reels two and three after one and two delays. Once reel three has finished
 * SPIN_COUNT passes, StopSpin returns to READY and CheckWin scores the three symbol lines. The
 * visible property opens the window through Prepare and closes it through a ShowHideTweener or
 * OnHide, which blocks and then restores Control input.
 */
using UnityEngine;

public class CasinoWindow : MonoBehaviour
{
    public enum CASINO_STATE
    {
        READY,
        SPIN
    }

    /// <summary>
    /// START_POINT is ZERO_POINT plus one strip offset of 744.49646, and UP_POINT is ZERO_POINT
    /// plus two (-361.309 + 1488.993 = 1127.684). This lets a strip that reaches ZERO_POINT be
    /// wrapped back above its partner.
    /// </summary>
    private const float START_POINT = 383.1875f;
    private const float ZERO_POINT = -361.3090f;
    private const float UP_POINT = 1127.684f;
    private const int SPIN_COUNT = 3;

    public CasinoSpinButton spinButton;
    public UILabel playTableBtn;
    public UILabel lastWin;
    public UILabel windowName;
    public UILabel windowText;
    public CasinoStuff[] line_1;
    public CasinoStuff[] line_2;
    public CasinoStuff[] line_3;
    public CasinoStuff lastWinStuff_1;
    public CasinoStuff lastWinStuff_2;
    public CasinoStuff lastWinStuff_3;
    public float spinAnimationLength;
    public CasinoLampsController lamps;
    public GameObject motivationContainer;
    public GameObject lastWinContainer;
    public GameObject dropContainer;
    public CasinoSlotController slot_1;
    public CasinoSlotController slot_1_fake;
    public CasinoSlotController slot_2;
    public CasinoSlotController slot_2_fake;
    public CasinoSlotController slot_3;
    public CasinoSlotController slot_3_fake;

    public static CasinoWindow instance = null;
    /// <summary>
    /// The field is static, so every instance shares it; Awake resets it to READY.
    /// </summary>
    private static CASINO_STATE _casinoState = CASINO_STATE.READY;
    /// <summary>
    /// Reel 2 starts 0.30 s after reel 1, and reel 3 starts 0.60 s after reel 1.
    /// </summary>
    private float _swichDelay = 0.30f;
    private float _animationStartTime = 0;    
    /// <summary>
    /// Passed to AddToPosition once per Update frame and not scaled by frame time.
    /// </summary>
    private Vector3 SPIN_SPEED = new Vector3(0, -1500f, 0);
    private bool isFreeSpin = false;
    private int _currentSpinCount_1 = 0;
    private int _currentSpinCount_2 = 0;
    private int _currentSpinCount_3 = 0;
    private UITweener[] _dropTweens;
    public AudioClip buttonSound;
    public AudioClip winSound;
    public AudioClip looseSound;

	public void Awake ()
    {
        // The drop tweens are cached once and kept disabled until a paid spin calls ShowDrop.
        _dropTweens = dropContainer.GetComponentsInChildren<UITweener>();
        DisableDropTweens();
        instance = this;
        _casinoState = CASINO_STATE.READY;
    }

    void ShowDrop()
    {
        dropContainer.SetActive(true);
        foreach (UITweener tween in _dropTweens)
        {
            tween.Reset();
            tween.Play(true);
        }
    }

    void DisableDropTweens()
    {
        foreach (UITweener tween in _dropTweens)
        {
            dropContainer.SetActive(false);
            tween.enabled = false;
        }
    }

    /// <summary>
    /// Turns the win tween on for every cell in a line, or stops it and restores full alpha.
    /// </summary>
    public void SelectWiningLine(CasinoStuff[] line, bool enable)
    {
        for (int i = 0; i < line.Length; i++)
        {
            if (enable)
                line[i].StartTween();
            else
                line[i].StopTween();
        }
    }

    public void SelectLooseLine(CasinoStuff[] line, bool enable)
    {
        for (int i = 0; i < line.Length; i++)
        {
            if (enable)
                line[i].StartLooseTween();
            else
                line[i].StopTween();
        }
    }

    /// <summary>
    /// Clears the previous result's highlights and dimming, then puts each real strip at
    /// START_POINT and each fake strip at UP_POINT, the layout SpinAnimationRotatation starts from.
    /// </summary>
    void StopAllTweens()
    {
        SelectWiningLine(line_1, false);
        SelectWiningLine(line_2, false);
        SelectWiningLine(line_3, false);
        slot_1.SetPositionY(START_POINT);
        slot_1_fake.SetPositionY(UP_POINT);
        slot_2.SetPositionY(START_POINT);
        slot_2_fake.SetPositionY(UP_POINT);
        slot_3.SetPositionY(START_POINT);
        slot_3_fake.SetPositionY(UP_POINT);
    }

    /// <summary>
    /// Ignored while a spin runs. If MakeSpin refuses, the highlights and strips are still reset,
    /// but the state stays READY and nothing animates. On success, the start time anchors the reel
    /// delays, and the drop animation plays only for a paid spin.
    /// </summary>
    public void StartSpin()
    {
        if (_casinoState != CASINO_STATE.READY) 
            return;
        lamps.AnimationType = CasinoLampsController.FlickeringType.HALF_NORMAL;
        StopAllTweens();
        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;
        if (CasinoGameLogic.MakeSpin(isFreeSpin))
        {
            audio.Play();
            SoundControl.instance.PlaySound(buttonSound);
            _casinoState = CASINO_STATE.SPIN;
            _animationStartTime = Time.time;            
            if (!isFreeSpin)
            {
                ShowDrop();
            }
        }
    }

    void SpinAnimationSimple()
    {
        UpdateLine(line_1);
        UpdateLine(line_2);
        UpdateLine(line_3);
    }

    /// <summary>
    /// Column i of a line gets a symbol from reel strip i + 1, so any cell past the third shows
    /// blank.
    /// </summary>
    void UpdateLine(CasinoStuff[] line) 
    {
        for (int i = 0; i < line.Length; i++)
        {
            line[i].StuffType = CasinoStuff.GetRandomStuff(i + 1);
        }
    }

    void ClearLastwinStuff()
    {
        lastWinStuff_1.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
        lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
        lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
    }

    /// <summary>
    /// Refreshes the fake strips and gives all three lines the same symbols from reel 1's strip.
    /// line_2 and line_3 need at least as many cells as line_1.
    /// </summary>
    void FillLinesOnStart()
    {
        slot_1_fake.UpdateSlot();
        slot_2_fake.UpdateSlot();
        slot_3_fake.UpdateSlot();
        for (int i = 0; i < line_1.Length; i++)
        {
            line_1[i].StuffType = CasinoStuff.GetRandomStuff(1);
            line_2[i].StuffType = line_1[i].StuffType;
            line_3[i].StuffType = line_1[i].StuffType;
        }
    }

    void CheckWin()
    {
        CasinoStuff.STUFF_TYPE prize_1 = CasinoGameLogic.CheckStuffLine(line_1);
        CasinoStuff.STUFF_TYPE prize_2 = CasinoGameLogic.CheckStuffLine(line_2);
        CasinoStuff.STUFF_TYPE prize_3 = CasinoGameLogic.CheckStuffLine(line_3);
        ShowLastWin(prize_1, prize_2, prize_3);
    }

    void ShowLastWin(CasinoStuff.STUFF_TYPE prize_1, CasinoStuff.STUFF_TYPE prize_2, CasinoStuff.STUFF_TYPE prize_3)
    {
        CasinoStuff.STUFF_TYPE[] prizes = new CasinoStuff.STUFF_TYPE[] { prize_1, prize_2, prize_3 };
        int index = 0;
        motivationContainer.SetActive(false);
        for (int i = 0; i < prizes.Length; i++)
        {
            if (prizes[i] != CasinoStuff.STUFF_TYPE.NOTHING)
            {                
                switch (index)
                {
                    case 0:
                        lastWinStuff_1.StuffType = prizes[i];
                        break;
                    case 1:
                        lastWinStuff_2.StuffType = prizes[i];
                        break;
                    case 2:
                        lastWinStuff_3.StuffType = prizes[i];
                        break;
                }
                switch (i)
                {
                    case 0:
                        SelectWiningLine(line_1, true);
                        break;
                    case 1:
                        SelectWiningLine(line_2, true);
                        break;
                    case 2:
                        SelectWiningLine(line_3, true);
                        break;
                }
                index++;
            } 
            else if (prize_1 != CasinoStuff.STUFF_TYPE.NOTHING || prize_2 != CasinoStuff.STUFF_TYPE.NOTHING || prize_3 != CasinoStuff.STUFF_TYPE.NOTHING)
            {
                // Reached only for a line without a prize while some other line won, so when all
                // lines lose, none is dimmed.
                switch (i)
                {
                    case 0:
                        SelectLooseLine(line_1, true);
                        break;
                    case 1:
                        SelectLooseLine(line_2, true);
                        break;
                    case 2:
                        SelectLooseLine(line_3, true);
                        break;
                }
            }
        }
        // On no win, the first cell shows a zero-coin prize and the loss streak grows.
        // SpinAnimationRotatation compares that streak with MAX_LOOSE_COUNT to force a win later.
        if (index == 0)
        {
            lastWinStuff_1.StuffType = CasinoStuff.STUFF_TYPE.COIN_0;
            lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
            lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
            lastWinStuff_1.StartTween();
            CasinoGameLogic.looseCount++;
            SoundControl.instance.PlaySound(looseSound);
            return;
        }
        else
        {
            CasinoGameLogic.looseCount = 0;
        }
        // Clears the cells from index on. Index is at least 1 here, so case 0 is never reached.
        for (int i = index; i < prizes.Length; i++)
        {
            switch (i)
            {
                case 1:
                    lastWinStuff_2.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
                    break;
                case 2:
                    lastWinStuff_3.StuffType = CasinoStuff.STUFF_TYPE.NOTHING;
                    break;
            }
        }
        WinTween();
    }

    void WinTween()
    {
        SoundControl.instance.PlaySound(winSound);
        lastWinStuff_2.StartTween();
        lastWinStuff_1.StartTween();
        lastWinStuff_3.StartTween();
        lamps.AnimationType = CasinoLampsController.FlickeringType.FULL_FAST;
    }

    void UpdateCost(bool isFreeSpin)
    {
        spinButton.IsFreeButton = isFreeSpin;
    }

    /// <summary>
    /// Opening blocks Control input and refreshes the texts before the show animation. Closing goes
    /// through the tweener when there is one and otherwise straight to OnHide, which enables input
    /// again.
    /// </summary>
    public bool visible 
    { 
        get
        { 
            return gameObject.activeSelf; 
        }
        set 
        {
            ShowHideTweener show = GetComponent<ShowHideTweener>();
            if (value)
            {
                Control.Disable();
                gameObject.SetActive(true);
                Prepare();
                if (show)
                    show.Show();
            }
            else if (show)
            {
                show.Hide();
            }
            else
            {
                OnHide();
            }
        } 
    }

    void Prepare()
    {
        ClearLastwinStuff();
        isFreeSpin = EntityCasino.IsFreeGame;
        UpdateCost(isFreeSpin);
        playTableBtn.text = Language.GetValue("PLAY_TABLE");
        lastWin.text = Language.GetValue("LAST_WIN");
        windowName.text = Language.GetValue("CASINO_NAME");
        windowText.text = Language.GetValue("СASINO_TEXT");
        motivationContainer.SetActive(true);
        motivationContainer.GetComponent<UILabel>().text = Language.GetValue("CASINO_MOTIVATION");
    }

    void OnShow()
    {
        lamps.AnimationType = CasinoLampsController.FlickeringType.HALF_NORMAL;
    }

    /// <summary>
    /// Abandons any spin in progress: the state returns to READY and the strips are reset, so no
    /// result is scored. After at least one spin in the session, the first-game flag is cleared and
    /// EntityCasino is shown.
    /// </summary>
    void OnHide()
    {
        audio.Stop();
        if (CasinoGameLogic.SpinsInSession > 0)
        {
            EntityCasino.IsFirstGame = false;
            EntityCasino.instance.Show();
        }
        _casinoState = CASINO_STATE.READY;
        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;   
        StopAllTweens();
        lamps.AnimationType = CasinoLampsController.FlickeringType.NONE;
        gameObject.SetActive(false);
        Control.Enable();
    }

	void Start () 
    {
        FillLinesOnStart();
	}

    /// <summary>
    /// A free spin is used up once it finishes. After more than 6 spins in the session, the
    /// first-game flag is cleared, which ends the first-game outcomes in SpinAnimationRotatation.
    /// The button cost is refreshed before the lines are scored.
    /// </summary>
    void StopSpin()
    {
        audio.Stop();
        _casinoState = CASINO_STATE.READY;
        _currentSpinCount_1 = 0;
        _currentSpinCount_2 = 0;
        _currentSpinCount_3 = 0;
        if (isFreeSpin)
            EntityCasino.IsFreeGame = false;
        if (CasinoGameLogic.SpinsInSession > 6)
            EntityCasino.IsFirstGame = false;
        isFreeSpin = EntityCasino.IsFreeGame;
        UpdateCost(isFreeSpin);
        CheckWin();
        
    }

    /// <summary>
    /// The real and fake strips move together, with the fake kept one offset above or below the
    /// real one. When the real strip reaches ZERO_POINT, its content is refreshed, it jumps to
    /// UP_POINT, and a result may be forced. When the fake strip reaches ZERO_POINT, both strips
    /// return to the starting layout and one pass is counted.
    /// </summary>
    void SpinAnimationRotatation(CasinoSlotController slotReal, CasinoSlotController slotFake, ref int currentSpinCount, bool forceLoose)
    {
        if (currentSpinCount < SPIN_COUNT)
        {
            slotReal.AddToPosition(SPIN_SPEED);
            if (slotFake.GetPositionY() > slotReal.GetPositionY())
                slotFake.SetPositionY(slotReal.GetPositionY() + 744.49646f);
            else
                slotFake.SetPositionY(slotReal.GetPositionY() - 744.49646f);
            if (slotReal.GetPositionY() <= ZERO_POINT)
            {                
                slotReal.UpdateSlot();
                slotReal.SetPositionY(UP_POINT);
                // In the first game, sessions up to START_WINNING_COUNT spins get a winning line.
                // Up to START_LOOSE_COUNT, only the reel called with forceLoose (reel 2 in Update)
                // is set to lose against reel 1's elements. Later games force a win once the loss
                // streak reaches MAX_LOOSE_COUNT.
                if (EntityCasino.IsFirstGame)
                {
                    if (CasinoGameLogic.SpinsInSession <= CasinoGameLogic.START_WINNING_COUNT)
                    {
                        slotReal.SetSlotWin(CasinoGameLogic.GetRandomLineIndex());
                    }
                    else if (CasinoGameLogic.SpinsInSession <= CasinoGameLogic.START_LOOSE_COUNT)
                    {
                        if (forceLoose)
                            slotReal.SetSlotLoose(slot_1.elements);   
                    }
                }
                else
                {
                    if (CasinoGameLogic.looseCount >= CasinoGameLogic.MAX_LOOSE_COUNT)
                    {
                        slotReal.SetSlotWin(CasinoGameLogic.GetRandomLineIndex());
                    }
                }
            }
            if (slotFake.GetPositionY() <= ZERO_POINT)
            {                
                slotReal.SetPositionY(START_POINT);
                slotFake.SetPositionY(UP_POINT);
                slotFake.UpdateSlot();
                currentSpinCount++;
            }
        }
    }

    /// <summary>
    /// Reels 2 and 3 begin only after their delays. The spin ends once reel 3, which starts last,
    /// has counted SPIN_COUNT passes.
    /// </summary>
    void Update()
    {
        if (_casinoState == CASINO_STATE.SPIN)
        {
            if (_currentSpinCount_3 < SPIN_COUNT)
            {
                SpinAnimationRotatation(slot_1, slot_1_fake, ref _currentSpinCount_1, false);
                if (Time.time >= _animationStartTime + _swichDelay)
                    SpinAnimationRotatation(slot_2, slot_2_fake, ref _currentSpinCount_2, true);
                if (Time.time >= _animationStartTime + _swichDelay * 2)
                    SpinAnimationRotatation(slot_3, slot_3_fake, ref _currentSpinCount_3, false);
            }
            else
            {                
                CasinoGameLogic.UpdateRandomLineIndex();
                StopSpin();
            }
        }
    }
}
