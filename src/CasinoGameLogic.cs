/*
 * Holds the casino's static game state and rules. MakeSpin counts every spin and charges
 * SPIN_PRICE coins unless the spin is free, opening the coin bank when payment fails.
 * UpdateRandomLineIndex picks one of the LINE_COUNT rows, which GetRandomLineIndex returns until
 * the next update. CheckStuffLine scores a row of reel elements and grants the matching reward
 * through PlayerItems. The three public reel arrays list each reel's symbols, each with
 * MAX_SLOTS_NUM entries.
 */
using UnityEngine;
using System;

public class CasinoGameLogic : MonoBehaviour
{
    /////////////////////////
    // GAME LOGIC
    /////////////////////////

    public const int MAX_LOOSE_COUNT = 6;
    /// <summary>
    /// Number of rows on the reels; also the upper bound of the random line index draw.
    /// </summary>
    public const int LINE_COUNT = 3;
    public const int START_WINNING_COUNT = 2;
    public const int START_LOOSE_COUNT = 4;
    /// <summary>
    /// Equals the length of each of the three reel arrays: 21 entries.
    /// </summary>
    public const int MAX_SLOTS_NUM = 21; 
    /// <summary>
    /// Coins charged per paid spin, exposed read-only through SPIN_PRICE.
    /// </summary>
    private const int _SPIN_PRICE = 200;

    public static int looseCount = 0;
    public static CasinoStuff.STUFF_TYPE winStuff = CasinoStuff.STUFF_TYPE.NOTHING;
    /// <summary>
    /// Last picked row, from 0 to LINE_COUNT - 1; it stays 0 until UpdateRandomLineIndex first
    /// runs.
    /// </summary>
    private static int _randomLineNumber = 0;
    /// <summary>
    /// Counts MakeSpin calls, free or paid, including paid ones refused for lack of coins; read
    /// through SpinsInSession.
    /// </summary>
    private static int spinsInSession = 0;

    ////////////////////////////////////////////
    public static CasinoStuff.STUFF_TYPE[] _slotsStuff_1 = new CasinoStuff.STUFF_TYPE[] {
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1};
    ////////////////////////////////////////////
    public static CasinoStuff.STUFF_TYPE[] _slotsStuff_2 = new CasinoStuff.STUFF_TYPE[] {
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1};
    ////////////////////////////////////////////
    public static CasinoStuff.STUFF_TYPE[] _slotsStuff_3 = new CasinoStuff.STUFF_TYPE[] {
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_500,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.COIN_1000,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_1,
                                                                      CasinoStuff.STUFF_TYPE.RUBY_5,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1,
                                                                      CasinoStuff.STUFF_TYPE.NAIL_1};

    public static int SpinsInSession
    {
        get { return spinsInSession; }
    }

    /////////////////////////////
    public static void UpdateRandomLineIndex()
    {
        // The float overload of Random.Range includes its max, so the cast can yield 0, 1 or 2, or
        // 3 when the draw is exactly 3.0; the check below folds 3 back to 0, keeping the index
        // inside the rows.
        _randomLineNumber = (int)UnityEngine.Random.Range(0f, LINE_COUNT);
        if (_randomLineNumber >= LINE_COUNT)
            _randomLineNumber = 0;
    }

    public static int GetRandomLineIndex()
    {
        // Returns the stored row without drawing a new one, so repeated calls agree until
        // UpdateRandomLineIndex runs again.
        return _randomLineNumber;
    }

    /////////////////////////////
    public static int SPIN_PRICE
    {
        get { return _SPIN_PRICE; }
    }

    public static bool MakeSpin(bool isFreeSpin)
    {
        // Incremented before the payment check, so a paid spin that is refused still counts.
        spinsInSession++;
        // A free spin succeeds without touching the player's coins.
        if (isFreeSpin) { return true; }
        else
        {
            // When RemoveItem reports false for 200 coins, the bank opens on the coin tab with
            // "Casino" as the reference and the caller gets false, so no spin should start.
            if (PlayerItems.RemoveItem("coin", _SPIN_PRICE, null, string.Empty) == false)
            {
                GUID.instance.ShowBank("coin", true, "Casino");
                return false;
            }
            else
                return true;
        }
    }

    /////////////////////////////
    public static CasinoStuff.STUFF_TYPE[] SlotsStuff_1
    {
        // Returns the reel-1 array itself, not a copy, so a caller that writes to it changes the
        // shared table. It holds 5 COIN_500, 4 COIN_1000, 4 RUBY_1, 3 RUBY_5 and 5 NAIL_1.
        get { return _slotsStuff_1; }
    }
    public static CasinoStuff.STUFF_TYPE[] SlotsStuff_2
    {
        // Reel 2 moves one entry from RUBY_1 to COIN_1000: 5 COIN_500, 5 COIN_1000, 3 RUBY_1, 3
        // RUBY_5 and 5 NAIL_1, again the shared array.
        get { return _slotsStuff_2; }
    }
    public static CasinoStuff.STUFF_TYPE[] SlotsStuff_3
    {
        // Reel 3 leans to small coins: 8 COIN_500, 4 COIN_1000, 3 RUBY_1, only 1 RUBY_5 and 5
        // NAIL_1, returned without copying.
        get { return _slotsStuff_3; }
    }

    public static CasinoStuff.STUFF_TYPE CheckStuffLine(CasinoStuff[] line)
    {
        // Counts neighbouring pairs of the same type, not matches overall. In a three-element row,
        // 2 means all three agree and 1 means exactly two adjacent ones do. COIN_500, COIN_500,
        // RUBY_1 gives 1 and pays nothing; three RUBY_5 give 2 and grant 5 rubies; RUBY_1,
        // COIN_500, RUBY_1 gives 0.
        int countEqual = 0;
        CasinoStuff.STUFF_TYPE ret = CasinoStuff.STUFF_TYPE.NOTHING;
        // Starts at 1 so each element is compared with the one before it; a row of 0 or 1 elements
        // gives 0 and returns NOTHING.
        for (int count = 1; count < line.Length; count++)
        {
            if (line[count].StuffType == line[count - 1].StuffType)
                countEqual++;
        }
        // One matching pair earns nothing and leaves ret as NOTHING.
        if (countEqual == 1) { }
        else if (countEqual == 2)
        {
            // The first element's type picks the reward, and that same type is returned. A type
            // outside these five cases grants nothing and returns NOTHING.
            switch (line[0].StuffType)
            {
                case CasinoStuff.STUFF_TYPE.COIN_500:
                    PlayerItems.AddItem("coin", 500, null, false, true);
                    ret = CasinoStuff.STUFF_TYPE.COIN_500;
                    break;
                case CasinoStuff.STUFF_TYPE.COIN_1000:
                    PlayerItems.AddItem("coin", 1000, null, false, true);
                    ret = CasinoStuff.STUFF_TYPE.COIN_1000;
                    break;
                case CasinoStuff.STUFF_TYPE.RUBY_1:
                    PlayerItems.AddItem("ruby", 1, null, false, true);
                    ret = CasinoStuff.STUFF_TYPE.RUBY_1;
                    break;
                case CasinoStuff.STUFF_TYPE.RUBY_5:
                    PlayerItems.AddItem("ruby", 5, null, false, true);
                    ret = CasinoStuff.STUFF_TYPE.RUBY_5;
                    break;
                case CasinoStuff.STUFF_TYPE.NAIL_1:
                    // NAIL_1 is paid as one unit of the "metal" item.
                    PlayerItems.AddItem("metal", 1, null, false, true);
                    ret = CasinoStuff.STUFF_TYPE.NAIL_1;
                    break;
            }
        }
        return ret;
    }
}
