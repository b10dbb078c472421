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
        [NonSerialized] public static Color BLUE_COLOR_1 = new Color(0.2f, 0.45f, 0.9f, 1f);
        [NonSerialized] public static int LEVEL_WIN_TEXT_ID = 110;
        [NonSerialized] public static int LEVEL_LOSE_TEXT_ID = 111;
        [NonSerialized] public static int OFF_LINE_TEXT_ID = 112;
        [NonSerialized] public static int LEVEL_INFINITE_END_TEXT_ID = 113;
        [NonSerialized] public static int INFINITE_SCORE_END_TEXT_ID = 114;
        [NonSerialized] public static int INFINITE_RECORD_END_TEXT_ID = 115;
        [NonSerialized] public static int BUY_BUTTON_TEXT_ID = 120;
        [NonSerialized] public static int IN_LEVEL_CANCEL_TEXT_ID = 121;
        [NonSerialized] public static int CONTINUE_BUTTON_TEXT_ID = 122;
        /// <summary>The buff texts follow at this id plus the buff type (InfiniteBuffMeta's 1 to 5).</summary>
        [NonSerialized] public static int SELECT_BUFF_TITLE_TEXT_ID = 130;

        /// <summary>Puts a text of the table on a dialog's title.</summary>
        public static void SetupStoreFrameTitleFrontText(Transform textTrans, int textID)
        {
            SetupStoreFrameTitleFrontTextDirectly(textTrans, LocalizationGeneralLogicData.GetTextByID(textID));
        }

        public static void SetupStoreFrameTitleFrontTextDirectly(Transform textTrans, string text)
        {
            ((TextMesh)textTrans.GetComponent(typeof(TextMesh))).text = text;
        }

        public static void SetupStoreButtonText(Transform textTrans, int textID)
        {
            SetupStoreFrameTitleFrontText(textTrans, textID);
        }
    }
}
