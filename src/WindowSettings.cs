/*
 * Holds the wheel and payouts-table prefabs for PopUpManager. The asset loads from the Resources
 * path "WindowsSettings", and a missing asset throws an exception instead of returning null.
 */
using UnityEngine;

public class WindowSettings: ScriptableObject {

    public GameObject WheelPref;
    public GameObject PayoutsTablePref;

    private static WindowSettings _instance = null;
    public static WindowSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (WindowSettings)Resources.Load("WindowsSettings");
                if (_instance == null)
                {
                    throw new UnityException("Asset can't found");
                }
            }
            return _instance;
        }
    }
}
