/*
 * Holds the fixed layout data for scene suite 11 as public static fields. SceneManager builds one
 * BaseLandScape per index 0 to 18 from LANDSCAPE_NUM (19), and each landscape array lists 19
 * entries. Its track settings differ from the other five data classes: PLATFORM_SIZE is 805 by
 * 1300 where the others use a height of 882.7, and PLATFORM_CAMERA_BORDER is 300 instead of 75.
 * Every camera follow ratio is (0, 0). The interval equals the run length times the x step for
 * indices 0 to 5 (6 × 360 = 2160) and for indices 16 to 18 (3 × 1000 = 3000), but indices 13 to 15
 * step by 500 and use 2000.
 */
using System;
using ZG;

/// <summary>
/// 场景11数据
/// </summary>
[Serializable]
public class Scene_11_Data
{
    /// <summary>
    /// Sky color that SceneManager passes to the main camera's SetBackGroundColor while building
    /// suite 11, with all three float components at 1.0. Because it is static and not readonly, it
    /// is one process-wide value, and a run-time assignment carries into every later suite 11
    /// build. Indices 6 to 12 of the landscape arrays have mostly distinct sizes and positions but
    /// share one interval, 2100. Indices 0 to 5 sit at z 1289, the largest z in this suite.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(1.0f, 1.0f, 1.0f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/11/Scene11_Step_01";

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
    public static Vector2 PLATFORM_SIZE = new Vector2(805.0f, 1300.0f);

    /// <summary>
    /// 赛道显示数量
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_VIEW_NUM = 4;

    /// <summary>
    /// 赛道摄像机边界
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_CAMERA_BORDER = 300;

    /// <summary>
    /// 赛道中元素数量
    /// </summary>
    [NonSerialized]
    public static int PLATFROM_ITEM_NUM;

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
    public static int LANDSCAPE_NUM = 19;

    /// <summary>
    /// 风景路径列表
    /// </summary>
    [NonSerialized]
    public static string[] LANDSCAPE_PATH_LIST = new string[]{
       "Back1",
       "Back2",
       "Back3",
       "Back4",
       "Back5",
       "Back6",
       "Back7",
       "Back8",
       "Back9",
       "Back10",
       "Back11",
       "Back16",
       "Back15",
       "Back12",
       "Back13",
       "Back14",
       "Front1",
       "Front2",
       "Front3",
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(360.0f, 331.8f),
        new Vector2(360.0f, 331.8f),
        new Vector2(360.0f, 331.8f),
        new Vector2(360.0f, 331.8f),
        new Vector2(360.0f, 331.8f),
        new Vector2(360.0f, 331.8f),
        new Vector2(262.8f, 213.6f),
        new Vector2(436.8f, 496.2f),
        new Vector2(793.2f, 434.4f),
        new Vector2(366.6f, 538.2f),
        new Vector2(366.6f, 538.2f),
        new Vector2(424.2f, 141.0f),
        new Vector2(191.4f, 102.0f),
        new Vector2(117.0f, 193.2f),
        new Vector2(117.0f, 193.2f),
        new Vector2(117.0f, 193.2f),
        new Vector2(969.6f, 184.8f),
        new Vector2(969.6f, 184.8f),
        new Vector2(969.6f, 184.8f),
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(-1500.0f, 765.0f, 1289.0f),
        new Vector3(-1140.0f, 765.0f, 1289.0f),
        new Vector3(-780.0f, 765.0f, 1289.0f),
        new Vector3(-420.0f, 765.0f, 1289.0f ),
        new Vector3(-60.0f, 765.0f, 1289.0f),
        new Vector3(300.0f, 765.0f, 1289.0f),
        new Vector3(-1380.0f, 469.5f, 800.0f),
        new Vector3(-1095.0f, 625.0f, 900.0f),
        new Vector3(-400.0f, 618.0f, 950.0f),
        new Vector3(-800.0f, 760.0f, 1100.0f),
        new Vector3(300.0f, 811.0f, 1200.0f),
        new Vector3(528.0f, 509.0f, 1000.0f),
        new Vector3(100.0f, 400.0f, 800.0f),
        new Vector3(500.0f, 750.0f, 800.0f),
        new Vector3(1000.0f, 750.0f, 800.0f),
        new Vector3(1500.0f, 750.0f, 800.0f),
        new Vector3(500.0f, 10.0f, 0.0f),
        new Vector3(1500.0f, 10.0f, 0.0f),
        new Vector3(2500.00f, 10.0f, 0.0f),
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
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
        new Vector2(0.0f, 0.0f),
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        2160,
        2160,
        2160,
        2160,
        2160,
        2160,
        2100,
        2100,
        2100,
        2100,
        2100,
        2100,
        2100,
        2000,
        2000,
        2000,
        3000,
        3000,
        3000,
    };
}
