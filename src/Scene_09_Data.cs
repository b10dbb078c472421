/*
 * Holds the fixed layout data for scene suite 9 as public static fields. SceneManager builds one
 * BaseLandScape per index 0 to 31 from LANDSCAPE_NUM (32), and each landscape array lists 32
 * entries. Indices 0 to 12 sit at z 0 or 800 with a zero camera follow ratio, and indices 13 to 31
 * sit at z 1800 with x ratios from 0.6 up to 0.99. For most runs of equal-sized entries the repeat
 * interval is the run length times the x step, such as 7 × 173 = 1211 and 3 × 6294 = 18882.
 * Indices 18 to 25 use 999999999 instead.
 */
using System;
using ZG;

/// <summary>
/// 场景9数据
/// </summary>
[Serializable]
public class Scene_09_Data
{
    /// <summary>
    /// Sky color, given as three float components, that SceneManager passes to the main camera's
    /// SetBackGroundColor while building suite 9. It is static and not readonly, so one
    /// process-wide value is shared by every suite 9 build. Among the landscape follow ratios,
    /// indices 13 and 14 are the only ones with a negative value, -0.15 on y, and indices 15 to 17
    /// pair an x ratio of 0.7 with a y ratio of exactly 0. The last six entries form two groups of
    /// three, at x -10000, -400, 9200 and at x -5200, 4400, 14000. Each group steps by 9600, and
    /// their shared interval 28800 is 3 × 9600.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(0.035f, 0.051f, 0.145f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/09/Scene9_Step_01";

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
    public static Vector2 PLATFORM_SIZE = new Vector2(496.0f, 882.7f);

    /// <summary>
    /// 赛道显示数量
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_VIEW_NUM = 4;

    /// <summary>
    /// 赛道摄像机边界
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_CAMERA_BORDER = 75;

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
    public static int LANDSCAPE_NUM = 32;

    /// <summary>
    /// 风景路径列表
    /// </summary>
    [NonSerialized]
    public static string[] LANDSCAPE_PATH_LIST = new string[]{
       "Front1",
       "Front2",
       "Front3",
       "Front4",
       "Front5",
       "Front6",
       "Front7",
       "Back10",
       "Back11",
       "Back12",
       "Back13",
       "Back14",
       "Back17",
       "Back15",
       "Back16",
       "Back1",
       "Back2",
       "Back25",
       "Back3",
       "Back4",
       "Back5",
       "Back6",
       "Back7",
       "Back8",
       "Back9",
       "Back18",
       "Back19",
       "Back20",
       "Back21",
       "Back22",
       "Back23",
       "Back24"
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(173.0f, 105.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(294.0f, 104.0f),
        new Vector2(965.0f, 184.0f),
        new Vector2(965.0f, 184.0f),
        new Vector2(1887.0f, 443.0f),
        new Vector2(1887.0f, 443.0f),
        new Vector2(1887.0f, 443.0f),
        new Vector2(604.0f, 286.0f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(382.5f, 460.5f),
        new Vector2(568.0f, 142.0f),
        new Vector2(568.0f, 142.0f),
        new Vector2(568.0f, 142.0f),
        new Vector2(488.0f, 143.0f),
        new Vector2(488.0f, 143.0f),
        new Vector2(488.0f, 143.0f)
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(0.0f, 50.0f, 0.0f),
        new Vector3(173.0f, 50.0f, 0.0f),
        new Vector3(346.0f, 50.0f, 0.0f),
        new Vector3(519.0f, 50.0f, 0.0f),
        new Vector3(692.0f, 50.0f, 0.0f),
        new Vector3(865.0f, 50.0f, 0.0f),
        new Vector3(1038.0f, 50.0f, 0.0f),
        new Vector3(100.0f, 418.0f, 800.0f),
        new Vector3(394.0f, 418.0f, 800.0f),
        new Vector3(688.0f, 418.0f, 800.0f),
        new Vector3(982.0f, 418.0f, 800.0f),
        new Vector3(1276.0f, 418.0f, 800.0f),
        new Vector3(1570.0f, 418.0f, 800.0f),
        new Vector3(200.0f, 570.0f, 1800.0f),
        new Vector3(3600.0f, 570.0f, 1800.0f),
        new Vector3(300.0f, 620.0f, 1800.0f),
        new Vector3(6594.0f, 620.0f, 1800.0f),
        new Vector3(12888.0f, 620.0f, 1800.0f),
        new Vector3(16500.0f, 800.0f, 1800.0f),
        new Vector3(-85000.0f, 700.0f, 1800.0f),
        new Vector3(-51500.0f, 700.0f, 1800.0f),
        new Vector3(-18000.0f, 700.0f, 1800.0f),
        new Vector3(15500.0f, 700.0f, 1800.0f),
        new Vector3(49000.0f, 700.0f, 1800.0f),
        new Vector3(82500.0f, 700.0f, 1800.0f),
        new Vector3(116000.0f, 700.0f, 1800.0f),
        new Vector3(-10000.0f, 700.0f, 1800.0f),
        new Vector3(-400.0f, 700.0f, 1800.0f),
        new Vector3(9200.0f, 700.0f, 1800.0f),
        new Vector3(-5200.0f, 700.0f, 1800.0f),
        new Vector3(4400.0f, 700.0f, 1800.0f),
        new Vector3(14000.0f, 700.0f, 1800.0f)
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
        new Vector2(0.6f, -0.15f),
        new Vector2(0.6f, -0.15f),
        new Vector2(0.7f, 0.0f),
        new Vector2(0.7f, 0.0f),
        new Vector2(0.7f, 0.0f),
        new Vector2(0.98f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.99f, 0.5f),
        new Vector2(0.9f, 0.5f),
        new Vector2(0.9f, 0.5f),
        new Vector2(0.9f, 0.5f),
        new Vector2(0.9f, 0.5f),
        new Vector2(0.9f, 0.5f),
        new Vector2(0.9f, 0.5f),
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        1211,
        1211,
        1211,
        1211,
        1211,
        1211,
        1211,
        1764,
        1764,
        1764,
        1764,
        1764,
        1764,
        6800,
        6800,
        18882,
        18882,
        18882,
        999999999,
        999999999,
        999999999,
        999999999,
        999999999,
        999999999,
        999999999,
        999999999,
        28800,
        28800,
        28800,
        28800,
        28800,
        28800
    };
}
