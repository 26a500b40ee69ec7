/*
 * Holds the sprites and line colours that the reel display and HUD draw with, loaded once from the
 * Resources asset "ImageSettings" and cached.
 */
using UnityEngine;

public class ImageSettings : ScriptableObject {
    public Sprite[] items;
    public Sprite[] aces;
    public Color[] lineColor;
    public Sprite transparency;
    /// <summary>
    /// CombManager indexes plate with lineColor indices, so plate needs at least as many entries as
    /// lineColor.
    /// </summary>
    public Sprite[] plate;
    public Sprite buttonEnable;
    public Sprite buttonDisable;

    private static ImageSettings _instance = null;
    public static ImageSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ImageSettings)Resources.Load("ImageSettings");
            }
            return _instance;
        }
    }
}
