/*
 * Holds the fixed layout data for scene suite 8 as public static fields, with the same names as
 * the other Scene_NN_Data classes. SceneManager uses the prefab path, the sky color and
 * LANDSCAPE_NUM (13) to build one BaseLandScape per index 0 to 12, and each landscape array lists
 * 13 entries. In every run of equal-sized entries the repeat interval is the run length times the
 * x step: 3 × 636 = 1908, 3 × 1596 = 4788, 3 × 1056 = 3168 and 4 × 1016 = 4064. PLATFROM_ITEM_NUM
 * is set to 1 here, while PLATFORM_START_Z and PLATFORM_OFFSET_Y have no initializer and start at
 * 0.
 */
using System;
using ZG;

/// <summary>
/// 场景8数据
/// </summary>
[Serializable]
public class Scene_08_Data
{
    /// <summary>
    /// Sky color, given as three float components, that SceneManager passes to the main camera's
    /// SetBackGroundColor while building suite 8. It is static and not readonly, so there is one
    /// process-wide value, and a run-time assignment carries into every later suite 8 build. Of the
    /// six data classes, this suite pairs the narrowest PLATFORM_SIZE width, 292, with the largest
    /// PLATFORM_VIEW_NUM, 6.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(0.063f, 0.553f, 0.914f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/08/Scene8_Step_01";

    /// <summary>
    /// 赛道区域起始Z
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_START_Z;

    /// <summary>
    /// 赛道区域Y偏移
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_OFFSET_Y;


    /// <summary>
    /// 赛道区域大小
    /// </summary>
    [NonSerialized]
    public static Vector2 PLATFORM_SIZE = new Vector2(292.0f, 882.7f);

    /// <summary>
    /// 赛道显示数量
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_VIEW_NUM = 6;

    /// <summary>
    /// 赛道摄像机边界
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_CAMERA_BORDER = 75;

    /// <summary>
    /// 赛道中元素数量
    /// </summary>
    [NonSerialized]
    public static int PLATFROM_ITEM_NUM = 1;

    /// <summary>
    /// 元素随机间隔
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_ITEM_RANDOM_INTERVAL = 1400;

    /// <summary>
	/// 元素Z范围
	/// </summary>
    [NonSerialized]
    public static Vector2 PLATFORM_ITEM_Z_RANGE = new Vector2(200.0f, 600.0f);

    /// <summary>
    /// 风景数量
    /// </summary>
    [NonSerialized]
    public static int LANDSCAPE_NUM = 13;

    /// <summary>
    /// 风景路径列表
    /// </summary>
    [NonSerialized]
    public static string[] LANDSCAPE_PATH_LIST = new string[]{
       "Front1",
       "Front2",
       "Front3",
       "Back1",
       "Back2",
       "Back3",
       "Back4",
       "Back5",
       "Back6",
       "Back7",
       "Back8",
       "Back9",
       "Back10"
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(636.0f, 136.0f),
        new Vector2(636.0f, 136.0f),
        new Vector2(636.0f, 136.0f),
        new Vector2(1596.0f, 640.0f),
        new Vector2(1596.0f, 640.0f),
        new Vector2(1596.0f, 640.0f),
        new Vector2(844.0f, 363.0f),
        new Vector2(844.0f, 363.0f),
        new Vector2(844.0f, 363.0f),
        new Vector2(610.0f, 228.0f),
        new Vector2(610.0f, 228.0f),
        new Vector2(610.0f, 228.0f),
        new Vector2(610.0f, 228.0f)
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(200.0f, 50.0f, 0.0f),
        new Vector3(836.0f, 50.0f, 0.0f),
        new Vector3(1472.0f, 50.0f, 0.0f),
        new Vector3(720.0f, 692.0f, 800.0f),
        new Vector3(2316.0f, 692.0f, 800.0f),
        new Vector3(3912.0f, 692.0f, 800.0f),
        new Vector3(250.0f, 590.0f, 800.0f),
        new Vector3(1306.0f, 590.0f, 800.0f),
        new Vector3(2362.0f, 590.0f, 800.0f),
        new Vector3(50.0f, 620.0f, 800.0f),
        new Vector3(1066.0f, 620.0f, 800.0f),
        new Vector3(2082.0f, 620.0f, 800.0f),
        new Vector3(3098.00f, 620.0f, 800.0f)
    };

    /// <summary>
    /// 风景跟随摄像机系数
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_CAMERA_FOLLOW_RATIO = new Vector2[]{
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.2f, 0.2f),
        new Vector2(0.2f, 0.2f),
        new Vector2(0.2f, 0.2f),
        new Vector2(0.4f, 0.4f),
        new Vector2(0.4f, 0.4f),
        new Vector2(0.4f, 0.4f),
        new Vector2(0.4f, 0.4f)
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        1908,
        1908,
        1908,
        4788,
        4788,
        4788,
        3168,
        3168,
        3168,
        4064,
        4064,
        4064,
        4064
    };
}
