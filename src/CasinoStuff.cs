/*
 * Shows one slot-machine symbol. Setting StuffType picks the sprite and the count text for a prize
 * kind, and the scale and alpha tweens on the same object mark wins and losses. CasinoWindow calls
 * StartTween on winning cells, StartLooseTween to dim the other cells and StopTween before the
 * next spin. The static GetRandomStuff draws a symbol from one of the three reel strips held by
 * CasinoGameLogic.
 */
using UnityEngine;

public class CasinoStuff : MonoBehaviour
{
    /// <summary>
    /// Prize kinds. NOTHING is also what GetRandomStuff returns for an unknown reel, and it hides
    /// the cell.
    /// </summary>
    public enum STUFF_TYPE
    {
        COIN_0 = 0,
        COIN_100 = 1,
        COIN_200 = 2,
        COIN_500 = 3,
        COIN_1000 = 4,
        RUBY_1 = 5,
        RUBY_5 = 6,
        NAIL_1 = 7,
        NOTHING = 8
    }

    public UISprite sprite;
    public UILabel count;
    private UITweener _tweenScale;
    private UITweener _tweenAlpha;
    private STUFF_TYPE _stuffType;
    private string _rubySpriteName = "casino_item_08";
    private string _coinSpriteName = "casino_item_06";
    private string _coinsSpriteName = "casino_item_07";
    private string _nailSpriteName = "casino_item_04";

	/// <summary>
	/// Both tweens start disabled, so nothing animates until StartTween toggles the scale tween on.
	/// </summary>
	void Awake () {
        _tweenScale = GetComponent<TweenScale>();
        _tweenAlpha = GetComponent<TweenAlpha>();
        if (_tweenScale != null)
            _tweenScale.enabled = false;
        if (_tweenAlpha != null)
            _tweenAlpha.enabled = false;
	}

    public void StopTween()
    {
        // Only a scale tween that StartTween turned on needs undoing. The alpha reset also clears
        // the 0.5 dimming set by StartLooseTween.
        if (_tweenScale.enabled)
        {
            _tweenScale.Reset();
            _tweenScale.Toggle(); //To reset scale
            _tweenScale.enabled = false;
        }
        sprite.alpha = 1.0f;
        count.alpha = 1.0f;
    }

    public void StartTween()
    {
        _tweenScale.Toggle();
    }

    public void StartLooseTween()
    {
        sprite.alpha = 0.5f;
        count.alpha = 0.5f;
    }
	
    public STUFF_TYPE StuffType
    {
        get { return _stuffType; }
        set
        {
            _stuffType = value;
            // The sprite is re-enabled first because the NOTHING branch below turns it off. For
            // example, RUBY_5 shows the ruby sprite with "5", and only COIN_1000 uses the
            // stacked-coins sprite.
            sprite.enabled = true;
            switch (value)
            {
                case STUFF_TYPE.COIN_0:
                    count.text = "0";
                    sprite.spriteName = _coinSpriteName;
                    break;
                case STUFF_TYPE.COIN_100:
                    count.text = "100";
                    sprite.spriteName = _coinSpriteName;
                    break;
                case STUFF_TYPE.COIN_200:
                    count.text = "200";
                    sprite.spriteName = _coinSpriteName;
                    break;
                case STUFF_TYPE.COIN_500:
                    count.text = "500";
                    sprite.spriteName = _coinSpriteName;
                    break;
                case STUFF_TYPE.COIN_1000:
                    count.text = "1000";
                    sprite.spriteName = _coinsSpriteName;
                    break;
                case STUFF_TYPE.RUBY_1:
                    count.text = "1";
                    sprite.spriteName = _rubySpriteName;
                    break;
                case STUFF_TYPE.RUBY_5:
                    count.text = "5";
                    sprite.spriteName = _rubySpriteName;
                    break;
                case STUFF_TYPE.NAIL_1:
                    count.text = "1";
                    sprite.spriteName = _nailSpriteName;
                    break;
                default:
                    count.text = string.Empty;
                    sprite.spriteName = _coinSpriteName;
                    sprite.enabled = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Truncates a float roll between 0 and CasinoGameLogic.MAX_SLOTS_NUM and uses it as an index
    /// into the strip for reel 1, 2 or 3. Any other reel number gives NOTHING.
    /// </summary>
    public static STUFF_TYPE GetRandomStuff(int slotsIndex)
    {
        float roll = (int)Random.Range(0f, CasinoGameLogic.MAX_SLOTS_NUM);
        int index = Mathf.RoundToInt(roll);
        switch (slotsIndex)
        {
            case 1:
                return CasinoGameLogic.SlotsStuff_1[index];
            case 2:
                return CasinoGameLogic.SlotsStuff_2[index];
            case 3:
                return CasinoGameLogic.SlotsStuff_3[index];
            default:
                return STUFF_TYPE.NOTHING;
        }
    }

	void Start ()
    {	    
	}

	void Update () 
    {
	
	}
}
