/*
 * Holds the slot game's tuning values and its shared runtime state in one ScriptableObject asset.
 * The state includes money, the current bet, the speed, won scatters and the wheel multiplier. The
 * static Instance loads the asset from Resources under "GameSettings" on first use and caches it.
 * Other classes read and write its fields directly through Instance, so a change made by one
 * screen is seen by all the others.
 */
using UnityEngine;

public class GameSettings: ScriptableObject {

    // GAME SCENE PARAMETERS

    public float money;
    public float wonMoney;
    public int bet;
    /// <summary>
    /// HUDManager indexes this array with its bet counter and reads entry 0 at scene start, so it
    /// must not be empty.
    /// </summary>
    public int[] betRange;

    public SlotSpeed slotSpeed;
    /// <summary>
    /// HUDManager cycles speeds by casting to int, so the declared order slow, normal, fast is the
    /// cycling order.
    /// </summary>
    public enum SlotSpeed { slow, normal, fast }
    public float[] slotSpeedValue;
    public float reelRollTime;
    public float reelSlowSpeed;
    public float infinityTime;

    public int previousItem;

    public string[] combs;
    public int scatterToWin;


    public float showAllTime;
    public float ShowOneTime;
    public float ShowPopUpTime;

    public float probabilityWinScatter;

    public float probabilityWinDouble21;
    public float probabilityWinFive;

    public float[] wheelSectorProbability;
    public int[] multiplic;

    public float autoTime;
    public float doneTime;

    public int wonWheelMultiplic;
    public int wonScatters;

    public float[] payoutForSingle;
    public float[] payoutForDouble;
    public float[] payoutForFive;
    public int[] freeGameForScatters;

    private static GameSettings _instance = null;
    public static GameSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                // If no asset exists at that path, Resources.Load returns null and the next access
                // tries the load again.
                _instance = (GameSettings)Resources.Load("GameSettings");
            }
            return _instance;
        }
    }
}
