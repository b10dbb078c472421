/*
 * Holds the game's global settings as mutable static fields (build and market IDs, feature
 * switches, camera constants, screen modes, button states, CSV tokens, currency IDs) and the
 * static helpers that use them. The screen helpers snap the real aspect ratio to one of three
 * fixed screen modes and convert points between screen pixels and that mode's fixed HUD
 * resolution. The identity and time helpers give a device ID, seconds since 1970 and a packed
 * version number. InitUV probes one mesh once per run and, if needed, reorders shared UV tables
 * owned by the level UI and NPC data classes.
 */
using UnityEngine;
using System;
namespace ZG {
[Serializable]
public class GlobalVars {

    [NonSerialized] public static int MARKET_DEV;
    [NonSerialized] public static int LANGUAGE_EN;
    [NonSerialized] public static bool CLEAR_HISTORY;
    [NonSerialized] public static bool FAKE_DATA;
    /// <summary>
    /// Read by GetTimeDateInSecs in place of the real clock whenever FAKE_DATA is true.
    /// </summary>
    [NonSerialized] public static DateTime FAKE_TIME;

    [NonSerialized] public static bool USE_ONLINE_MODE;

    [NonSerialized] public static bool DEBUG_LEAKS;
    [NonSerialized] public static bool DEBUG_91;
    [NonSerialized] public static bool DEBUG_BUILD;
    [NonSerialized] public static bool SHOW_DAMAGE_TEXT;
    [NonSerialized] public static bool HIDE_IN_LEVEL_UI;
    [NonSerialized] public static bool UNITY_EDIROR_DATA_SYNC_ON;

    [NonSerialized] public static int BUILD_FREE = 1;
    [NonSerialized] public static int BUILD_91 = 2;
    [NonSerialized] public static int BUILD_APPSTORE = 3;
    /// <summary>
    /// Static initializers run in textual order, so this copies 3 only because BUILD_APPSTORE is
    /// declared above it; moving it higher would give 0.
    /// </summary>
    [NonSerialized] public static int BUILD_BRANCH = BUILD_APPSTORE;

    [NonSerialized] public static int MARKET_PUBLISHER = 1;
    [NonSerialized] public static int MARKET_91 = 2;
    [NonSerialized] public static int MARKET_APPSTORE_CN = 3;
    [NonSerialized] public static int MARKET_ANDROID_KR = 4;
    [NonSerialized] public static int MARKET_APPSTORE_US = 5;

    [NonSerialized] public static int MAJOR_VERSION = 1;
    [NonSerialized] public static int MINOR_VERSION = 5;
    /// <summary>
    /// Also depends on declaration order: it takes MARKET_APPSTORE_US (5), and GetGameVersionShort
    /// packs it into the low 8 bits.
    /// </summary>
    [NonSerialized] public static int BUILD_VERSION = MARKET_APPSTORE_US;
    [NonSerialized] public static int PLAYER_PREFS_VERSION = 2;
    [NonSerialized] public static int LANGUAGE_CN = 1;
    [NonSerialized] public static int LANGUAGE_JP = 2;
    /// <summary>
    /// LANGUAGE_EN has no initializer, so this starts as 0, not 1 or 2.
    /// </summary>
    [NonSerialized] public static int GAME_LANGUAGE = LANGUAGE_EN;

    [NonSerialized] public static bool USE_TUTORIAL = true;
    [NonSerialized] public static bool USE_DATA_COLLECTION = true;
    [NonSerialized] public static bool NOTIFICATION_RELEASE = true;
    [NonSerialized] public static bool USE_ADWALL = true;

    [NonSerialized] public static int TAPJOY_ID = 1;
    [NonSerialized] public static string IMMOB_ADWALL_ID = "YOUR_IMMOB_ADWALL_ID";
    [NonSerialized] public static string  TAPJOY_APPID = "YOUR_TAPJOY_APP_ID";
    [NonSerialized] public static string  TAPJOY_SECRETKEY = "YOUR_TAPJOY_SECRET_KEY";
    [NonSerialized] public static string CHARTBOOST_APPID = "YOUR_CHARTBOOST_APP_ID";
    [NonSerialized] public static string CHARTBOOST_SIGN = "YOUR_CHARTBOOST_SIGNATURE";




    [NonSerialized] public static bool USE_UNITY_UDID = true;


    [NonSerialized] public static int CAMERA_NEAR_Z_3_2 = -1300;
    [NonSerialized] public static int CAMERA_NEAR_Z_4_3 = -1400;
    [NonSerialized] public static int CAMERA_NEAR_Z_16_9 = -1300;
    [NonSerialized] public static int CAMERA_FAR_Z = 5000;
    /// <summary>
    /// GunFirer hides its effect objects by moving their z to this value instead of disabling them.
    /// </summary>
    [NonSerialized] public static int CAMERA_INVISIBLE_Z = -10000;

    [NonSerialized] public static float CAMERA_FOLLOW_Y_RATIO = 0.9f;

    [NonSerialized] public static int CAMERA_FOCUS_POINT_OFFSET_ON_Y = 100;

    [NonSerialized] public static float CAMERA_FIELD_OF_VIEW = 20f;

    /// <summary>
    /// The three _00 variants pair with the 3:2, 4:3 and 16:9 screen shapes in their names; the
    /// other matrix entries are shared.
    /// </summary>
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_00_3_2 = 3.78085f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_00_4_3 = 4.25346f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_00_16_9 = 3.1901f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_11 = 5.67128f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_22 = -1f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_23 = -0.02f;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_32 = -1f;

    [NonSerialized] public static float CAMERA_FOLLOW_Z_RATIO;
    [NonSerialized] public static float CAMERA_X_ORIGINAL_ROTATION;
    [NonSerialized] public static float CAMERA_PERSPECTIVE_MATRIX_33;


    /// <summary>
    /// 0, 1 and 2 are the button indices Unity's Input.GetMouseButton functions use.
    /// </summary>
    [NonSerialized] public static int MOUSE_LEFT_BUTTON;
    [NonSerialized] public static int MOUSE_RIGHT_BUTTON = 1;
    [NonSerialized] public static int MOUSE_MIDDLE_BUTTON = 2;

    [NonSerialized] public static bool KEYBOARD_FUNCTION_BUTTON_CONTROL;


    //SCREEN MODE
    [NonSerialized] public static int IPHONE_SCREEN_MODE = 1;
    /// <summary>
    /// Private; other code reads these sizes only through GetScreenWidth and GetScreenHeight, which
    /// choose by GetScreenMode.
    /// </summary>
    [NonSerialized] private static int IPHONE_SCREEN_WIDTH = 960;
    [NonSerialized] private static int IPHONE_SCREEN_HEIGHT = 640;

    [NonSerialized] public static int IPAD_SCREEN_MODE = 2;
    [NonSerialized] private static int IPAD_SCREEN_WIDTH = 1024;
    [NonSerialized] private static int IPAD_SCREEN_HEIGHT = 768;

    [NonSerialized] public static int IPHONE_5_SCREEN_MODE = 3;
    [NonSerialized] private static int IPHONE_5_SCREEN_WIDTH = 1136;
    [NonSerialized] private static int IPHONE_5_SCREEN_HEIGHT = 640;

    /// <summary>
    /// 0 means not yet decided; InitUV sets it to UV_MOD_1 or UV_MOD_2 and runs its work only while
    /// it is 0.
    /// </summary>
    [NonSerialized] public static int UV_MOD;
    [NonSerialized] public static int UV_MOD_1 = 1;
    [NonSerialized] public static int UV_MOD_2 = 2;

    //NORMAL
    [NonSerialized] public static int FRAME_RATE = 60;
    [NonSerialized] public static int BUTTON_INACTIVE = 10;
    [NonSerialized] public static int BUTTON_UP = 1;
    [NonSerialized] public static int BUTTON_DOWN = 2;
    [NonSerialized] public static int BUTTON_LEAVE = 3;

    //IPHONE_SCREEN_MODE: ONLY USE GetScreenMode() to GET
    public static int GetScreenMode () {
        // A height of 0 or less falls back to 1.5, which matches the iPhone ratio exactly and so
        // picks IPHONE_SCREEN_MODE.
        float aspectRatio = (Screen.height <= 0 ? 1.5f : (float)Screen.width / (float)Screen.height);
        float ipadRatioDiff = Mathf.Abs(aspectRatio - (float)(IPAD_SCREEN_WIDTH) / (float)(IPAD_SCREEN_HEIGHT));
        float iphone5RatioDiff = Mathf.Abs(aspectRatio - (float)(IPHONE_5_SCREEN_WIDTH) / (float)(IPHONE_5_SCREEN_HEIGHT));
        float iphoneRatioDiff = Mathf.Abs(aspectRatio - 1.5f);

        // Picks the nearest of 1024/768 (about 1.333), 1136/640 (1.775) and 1.5; for 1920x1080
        // (1.778) the iPhone 5 gap is 0.003 against 0.278, so it returns 3. The strict comparisons
        // mean a tie never picks iPad and an iPhone 5 vs iPhone tie picks iPhone.
        if (ipadRatioDiff < iphone5RatioDiff && ipadRatioDiff < iphoneRatioDiff) {
            return GlobalVars.IPAD_SCREEN_MODE;
        }
        else if (iphone5RatioDiff < iphoneRatioDiff) {
            return GlobalVars.IPHONE_5_SCREEN_MODE;
        }
        else {
            return GlobalVars.IPHONE_SCREEN_MODE;
        }
    }

    public static Vector2 ScreenToHUD (Vector2 screen)
    {
        // Scales by HUD height over screen height and keeps x centred; y is only scaled, so both
        // spaces share the bottom edge. For 2048x1536 (iPad mode, 1024x768) the ratio is 0.5, so
        // (1024, 100) becomes (512, 50).
        float ratio = Screen.height <= 0 ? 1.0f : (float)GetScreenHeight () / (float)Screen.height;

        return new Vector2((screen.x - Screen.width / 2f) * ratio + GetScreenWidth () / 2f, screen.y * ratio);
    }

    public static Vector2 HUDToScreen(Vector2 hud)
    {
        // Exact inverse of ScreenToHUD: the ratio is flipped and the centring is done in the other
        // order, so (512, 50) maps back to (1024, 100).
        float ratio = Screen.height <= 0 ? 1.0f : (float)Screen.height  / (float)GetScreenHeight();


        return new Vector2((hud.x - GetScreenWidth () / 2f) * ratio + Screen.width / 2f, hud.y * ratio);
    }

    public static int GetScreenWidth ()
    {
        // GetScreenMode is called again in each branch, so both calls read Screen's current size.
        if (GetScreenMode () == IPAD_SCREEN_MODE) {
            return IPAD_SCREEN_WIDTH;
        } else if (GetScreenMode () == IPHONE_5_SCREEN_MODE) {
            return IPHONE_5_SCREEN_WIDTH;
        } else {
            return IPHONE_SCREEN_WIDTH;
        }
    }

    public static int GetScreenHeight ()
    {
        if (GetScreenMode () == IPAD_SCREEN_MODE) {
            return IPAD_SCREEN_HEIGHT;
        } else if (GetScreenMode () == IPHONE_5_SCREEN_MODE) {
            return IPHONE_5_SCREEN_HEIGHT;
        } else {
            return IPHONE_SCREEN_HEIGHT;
        }
    }

    [NonSerialized] public static string CSV_LINE_TOKEN = "\n";
    [NonSerialized] public static string CSV_MAC_LINE_TOKEN = "\r";
    [NonSerialized] public static string CSV_WORD_TOKEN = ",";
    [NonSerialized] public static string CSV_WORD_TAB_TOKEN = "\t";

    [NonSerialized] public static int NORMALIZED_NUMBER_NAME_LENGTH = 3;

    public static string NormalizeNumberName(int num)
    {
        // Pads on the left with zeros up to NORMALIZED_NUMBER_NAME_LENGTH: 7 gives "007", 42 gives
        // "042", while 1234 is returned unchanged.
        string result = string.Empty + num.ToString();

        while (result.Length < NORMALIZED_NUMBER_NAME_LENGTH)
        {
            result = "0" + result;
        }

        return result;
    }

   
    public static string GetUUID()
    {
        // Either Unity's device identifier or the "en0" MAC string passed through
        // EncryptedPlayerPrefs.Md5, chosen by USE_UNITY_UDID.
        if (USE_UNITY_UDID)
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
        else {
            return EncryptedPlayerPrefs.Md5(GetMacAddress());
        }
    }

    public static string GetMacAddress()
    {
        // Scans every interface but returns only the one named "en0"; PhysicalAddress.ToString
        // gives its bytes as hex digits without separators.
        System.Net.NetworkInformation.NetworkInterface[] nis = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        for (int i = 0; i < nis.Length; i++)
        {
            System.Net.NetworkInformation.PhysicalAddress macAddress = nis[i].GetPhysicalAddress();
            if (nis[i].Name != "en0") continue;
            return macAddress.ToString();
        }
        // Reached when no interface is named "en0", so the caller gets this fixed text rather than
        // null.
        return "mac-is-not-available!";
    }

    public static int GetTimeDateInSecs()
    {
        // With FAKE_DATA set, the fake time is treated as UTC; otherwise the real UTC clock is
        // used.
        DateTime time = new DateTime();
        if (GlobalVars.FAKE_DATA)
        {
            time = GlobalVars.FAKE_TIME;
        }
        else
        {
            time = DateTime.UtcNow;
        }
        DateTime firstTime = new DateTime(1970, 1, 1, 0, 0, 0);

        // Subtracting ignores DateTime.Kind, so this is whole seconds since 1970-01-01 truncated
        // to int.
        return (int)(time - firstTime).TotalSeconds;
    }

    public static int GetDeviceType()
    {
        // The value of Unity's iPhone.generation enum as an int.
        return (int)iPhone.generation;
    }

    public static short GetGameVersionShort()
    {
        // Packs build into bits 0 to 7, minor into bits 8 to 12 and major from bit 13; for 1.5.5
        // that is 8192 + 1280 + 5 = 9477. The short cast stays positive only while major is 3 or
        // less.
        return (short)((GlobalVars.MAJOR_VERSION << 13) | (GlobalVars.MINOR_VERSION << 8) | GlobalVars.BUILD_VERSION);
    }

    public static string GetGameVersionString()
    {
        // For 1.5.5 this gives "V_1.5.5_9477".
        return "V_" + GlobalVars.MAJOR_VERSION.ToString() + "." + GlobalVars.MINOR_VERSION.ToString() + "." + GlobalVars.BUILD_VERSION.ToString() + "_" + GetGameVersionShort().ToString();
    }

    [NonSerialized] public static int HARD_COIN = 1;
    /// <summary>
    /// No initializer, so soft coin is 0 and hard coin is 1.
    /// </summary>
    [NonSerialized] public static int SOFT_COIN;

    public static void InitUV()
    {
        // The UV_MOD guard matters because the table rewrite below is not idempotent; a second
        // pass would reorder the UVs again.
        if (GlobalVars.UV_MOD == 0)
        {
            GameObject temp = GameObject.Instantiate((GameObject)Resources.Load("Player/RemotePlayerHPBar", typeof(GameObject)));
            // Decides the mode from the x of UV 2 of the HP bar's inner mesh in a temporary copy
            // of the prefab: above 0.3 means mode 2.
            if (((MeshFilter)(temp.transform.Find("RemotePlayerHPBarInner").GetComponent(typeof(MeshFilter)))).mesh.uv[2].x > 0.3f)
            {
                GlobalVars.UV_MOD = GlobalVars.UV_MOD_2;
            }
            else
            {
                GlobalVars.UV_MOD = GlobalVars.UV_MOD_1;
            }
            // The copy only existed for this probe and is destroyed at once.
            GameObject.Destroy(temp);
            //UV set up
            if (GlobalVars.UV_MOD != GlobalVars.UV_MOD_1)
            {
                // Mode 2 rewrites the weapon button table and each listed NPC face table in place,
                // so every later reader of these static arrays sees the new order.
                UpdateUVFromtMod1to2(InLevelUIData.BUTTON_WEAPON_TEXTURE_UV);
                UpdateUVFromtMod1to2(NPC_01_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_01_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_01_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_01_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_10_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_10_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_10_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_10_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_20_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_20_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_20_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_20_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_30_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_30_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_30_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_30_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_40_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_40_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_40_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_40_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_50_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_50_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_50_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_50_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_60_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_60_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_60_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_60_Data.NPC_DIE_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_70_Data.NPC_NORMAL_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_70_Data.NPC_FLAP_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_70_Data.NPC_HIT_FACE_UV_LIST);
                UpdateUVFromtMod1to2(NPC_70_Data.NPC_DIE_FACE_UV_LIST);
            }
        }
    }
    private static void UpdateUVFromtMod1to2(Vector2[] uvList)
    {
        // Treats the array as quads of four UVs; any 1 to 3 trailing entries past the last full
        // quad are left untouched.
        int len = uvList.Length / 4;
        Vector2 temp = new Vector2();
        for (int i = 0; i < len; ++i)
        {
            // Keeps slot 0 and rotates the rest: (a, b, c, d) becomes (a, d, b, c).
            temp = uvList[i * 4 + 3];
            uvList[i * 4 + 3] = uvList[i * 4 + 2];
            uvList[i * 4 + 2] = uvList[i * 4 + 1];
            uvList[i * 4 + 1] = temp;
        }
    }
}
}
