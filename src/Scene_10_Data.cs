/*
 * Holds the fixed layout data for scene suite 10 as public static fields. SceneManager builds one
 * BaseLandScape per index 0 to 9 from LANDSCAPE_NUM (10), and each landscape array lists 10
 * entries. The list starts with three Back entries at z 800, then four Front entries at z 0, then
 * three Back entries at z 2000, so the index order mixes Back and Front names. In each run of
 * equal-sized entries the repeat interval is the run length times the x step: 3 × 1228 = 3684, 4 ×
 * 405 = 1620 and 3 × 1020 = 3060. Every camera follow ratio is (0, 0).
 */
using System;
using ZG;

/// <summary>
/// 场景10数据
/// </summary>
[Serializable]
public class Scene_10_Data
{
    /// <summary>
    /// Sky color, given as three float components, that SceneManager passes to the main camera's
    /// SetBackGroundColor while building suite 10. Because it is static and not readonly, it is one
    /// process-wide value, and a run-time assignment carries into every later suite 10 build.
    /// PLATFORM_START_Z, PLATFORM_OFFSET_Y and PLATFROM_ITEM_NUM have no initializer and start at
    /// 0.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(0.525f, 0.306f, 0.643f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/10/Scene10_Step_01";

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
    public static Vector2 PLATFORM_SIZE = new Vector2(542.0f, 882.7f);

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
    public static int LANDSCAPE_NUM = 10;

    /// <summary>
    /// 风景路径列表
    /// </summary>
    [NonSerialized]
    public static string[] LANDSCAPE_PATH_LIST = new string[]{
       "Back1",
       "Back2",
       "Back6",
       "Front1",
       "Front2",
       "Front3",
       "Front4",
       "Back3",
       "Back4",
       "Back5"
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(1228.8f, 374.4f),
        new Vector2(1228.8f, 374.4f),
        new Vector2(1228.8f, 374.4f),
        new Vector2(405.55f, 156.65f),
        new Vector2(405.55f, 156.65f),
        new Vector2(405.55f, 156.65f),
        new Vector2(405.55f, 156.65f),
        new Vector2(1020.0f, 354.0f),
        new Vector2(1020.0f, 354.0f),
        new Vector2(1020.0f, 354.0f)
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(530.0f, 543.0f, 800.0f),
        new Vector3(1758.0f, 543.0f, 800.0f),
        new Vector3(2986.0f, 543.0f, 800.0f),
        new Vector3(400.0f, 50.0f, 0.0f),
        new Vector3(805.0f, 50.0f, 0.0f),
        new Vector3(1210.0f, 50.0f, 0.0f),
        new Vector3(1615.0f, 50.0f, 0.0f),
        new Vector3(100.0f, 840.0f, 2000.0f),
        new Vector3(1120.0f, 840.0f, 2000.0f),
        new Vector3(2140.0f, 840.0f, 2000.0f)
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
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        3684,
        3684,
        3684,
        1620,
        1620,
        1620,
        1620,
        3060,
        3060,
        3060
    };

}
