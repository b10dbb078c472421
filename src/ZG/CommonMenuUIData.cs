using System;

namespace ZG
{
    /// <summary>
    /// Colours and text ids the menus and the level's UI share. The text ids name rows of the
    /// localization table (Unity/Text/LocalizationGeneralLogicData.txt); the values are plain.
    /// </summary>
    [Serializable]
    public class CommonMenuUIData
    {
        [NonSerialized] public static Color BLACK_COLOR_1 = new Color(0.1f, 0.1f, 0.1f, 1f);
        [NonSerialized] public static int IN_NETWORK_LEVEL_PAUSE_TEXT_ID = 101;
        [NonSerialized] public static int IN_NETWORK_LEVEL_PAUSE_ALERT_TEXT_ID = 102;
    }
}
