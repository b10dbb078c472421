/*
 * Holds the fixed layout data for scene suite 7 as public static fields, with the same fields as
 * Scene_06_Data. SceneManager uses the prefab path, the sky color and LANDSCAPE_NUM (13) to build
 * one BaseLandScape per index 0 to 12, and each of the five landscape arrays lists 13 entries. In
 * each run of equal-sized entries the repeat interval is the run length times the x step: indices
 * 0 to 2 and 3 to 5 step by 1162 for 3 × 1162 = 3486, indices 6 to 9 step by 507 for 4 × 507 =
 * 2028, and indices 10 to 12 step by 1248 for 3 × 1248 = 3744. Only indices 10 to 12 have a
 * nonzero camera follow ratio.
 */
using System;
using ZG;

/// <summary>
/// 场景7数据
/// </summary>
[Serializable]
public class Scene_07_Data
{
    /// <summary>
    /// Sky color, given as three float components, that SceneManager passes to the main camera's
    /// SetBackGroundColor while building suite 7. Because it is static and not readonly, there is
    /// one value for the whole process rather than one per instance, so a run-time assignment
    /// changes what every later suite 7 build uses. PLATFORM_START_Z, PLATFORM_OFFSET_Y and
    /// PLATFROM_ITEM_NUM below have no initializer and start at 0.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(0.518f, 0.204f, 0.039f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/07/Scene7_Step_01";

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
    public static Vector2 PLATFORM_SIZE = new Vector2(864.0f, 882.7f);

    /// <summary>
    /// 赛道显示数量
    /// </summary>
    [NonSerialized]
    public static int PLATFORM_VIEW_NUM = 3;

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
    public static int PLATFORM_ITEM_RANDOM_INTERVAL = 1000;

    /// <summary>
    /// 元素Z范围
    /// </summary>
    [NonSerialized]
    public static Vector2 PLATFORM_ITEM_Z_RANGE = new Vector2(120.0f, 680.0f);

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
       "Front4",
       "Front5",
       "Front6",
       "Back1",
       "Back2",
       "Back3",
       "Back4",
       "Back5",
       "Back6",
       "Back7"
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(1162.0f, 102.0f),
        new Vector2(1162.0f, 102.0f),
        new Vector2(1162.0f, 102.0f),
        new Vector2(1162.0f, 278.0f),
        new Vector2(1162.0f, 278.0f),
        new Vector2(1162.0f, 278.0f),
        new Vector2(507.0f, 484.0f),
        new Vector2(507.0f, 484.0f),
        new Vector2(507.0f, 484.0f),
        new Vector2(507.0f, 484.0f),
        new Vector2(748.0f, 246.0f),
        new Vector2(748.0f, 246.0f),
        new Vector2(748.0f, 246.0f)
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(500.0f, 227.0f, 400.0f),
        new Vector3(1662.0f, 227.0f, 400.0f),
        new Vector3(2824.0f, 227.0f, 400.0f),
        new Vector3(500.0f, 56.0f, 333.0f),
        new Vector3(1662.0f, 56.0f, 333.0f),
        new Vector3(2824.0f, 56.0f, 333.0f),
        new Vector3(150.0f, 611.0f, 800.0f),
        new Vector3(657.0f, 611.0f, 800.0f),
        new Vector3(1164.0f, 611.0f, 800.0f),
        new Vector3(1671.0f, 611.0f, 800.0f),
        new Vector3(170.0f, 657.0f, 800.0f),
        new Vector3(1418.0f, 657.0f, 800.0f),
        new Vector3(2666.0f, 657.0f, 800.0f)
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
        new Vector2(0.4f, 0.4f),
        new Vector2(0.4f, 0.4f),
        new Vector2(0.4f, 0.4f)
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        3486,
        3486,
        3486,
        3486,
        3486,
        3486,
        2028,
        2028,
        2028,
        2028,
        3744,
        3744,
        3744
    };
}
