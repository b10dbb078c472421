/*
 * Holds the fixed layout data for scene suite 6 as public static fields: the prefab path loaded
 * through Resources.Load, the sky color, the track area settings and five landscape arrays.
 * SceneManager sizes its landscape list from LANDSCAPE_NUM (18) and builds one BaseLandScape per
 * index 0 to 17, and each landscape array lists 18 entries too. For indices 2 to 5 the x positions
 * step by 528 and the repeat interval is 4 × 528 = 2112, and indices 0 and 1 give 2 × 811 = 1622.
 * PLATFORM_START_Z, PLATFORM_OFFSET_Y and PLATFROM_ITEM_NUM have no initializer, so each starts at
 * 0.
 */
using System;
using ZG;

/// <summary>
/// 场景6数据
/// </summary>
[Serializable]
public class Scene_06_Data
{
    /// <summary>
    /// Sky color, given as three float components, that SceneManager passes to the main camera's
    /// SetBackGroundColor while building suite 6. It belongs to the class, not to an instance, so
    /// creating Scene_06_Data objects gives no separate copies of it. Like every field in this
    /// class it is static and not readonly, so a value assigned at run time is what any later suite
    /// 6 build in the same process reads. The same holds for the landscape arrays, whose elements
    /// can also be replaced in place.
    /// </summary>
    [NonSerialized]
    public static Color SKY_COLOR = new Color(0.454f, 0.22f, 0.372f);

    /// <summary>
    /// 场景资源路径
    /// </summary>
    [NonSerialized]
    public static string SCENE_RESOURCE_PATH = "Scene/06/Scene6_Step_01";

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
    public static Vector2 PLATFORM_SIZE = new Vector2(463.0f, 882.7f);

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
    public static int LANDSCAPE_NUM = 18;

    /// <summary>
    /// 风景路径列表
    /// </summary>
    [NonSerialized]
    public static string[] LANDSCAPE_PATH_LIST = new string[]{
        "Front1",
        "Front2",
        "Back16",
        "Back15",
        "Back14",
        "Back13",
        "Back12",
        "Back11",
        "Back10",
        "Back9",
        "Back8",
        "Back7",
        "Back6",
        "Back5",
        "Back4",
        "Back3",
        "Back2",
        "Back1"
    };

    /// <summary>
    /// 风景大小
    /// </summary>
    [NonSerialized]
    public static Vector2[] LANDSCAPE_SIZE = new Vector2[]{
        new Vector2(812.0f, 129.0f),
        new Vector2(812.0f, 129.0f),
        new Vector2(530.0f, 252.0f),
        new Vector2(530.0f, 252.0f),
        new Vector2(530.0f, 252.0f),
        new Vector2(530.0f, 252.0f),
        new Vector2(934.0f, 300.0f),
        new Vector2(856.0f, 298.0f),
        new Vector2(526.0f, 281.0f),
        new Vector2(749.0f, 285.0f),
        new Vector2(749.0f, 285.0f),
        new Vector2(749.0f, 285.0f),
        new Vector2(465.0f, 191.0f),
        new Vector2(465.0f, 191.0f),
        new Vector2(465.0f, 191.0f),
        new Vector2(465.0f, 191.0f),
        new Vector2(1107.0f, 245.0f),
        new Vector2(1107.0f, 245.0f),
    };

    /// <summary>
    /// 风景初始位置
    /// </summary>
    [NonSerialized]
    public static Vector3[] LANDSCAPE_INIT_POS = new Vector3[]{
        new Vector3(550.0f, 60.0f, 0.0f),
        new Vector3(1361.0f, 60.0f, 0.0f),
        new Vector3(150.0f, 495.0f, 780.0f),
        new Vector3(678.0f, 495.0f, 780.0f),
        new Vector3(1206.0f, 495.0f, 780.0f),
        new Vector3(1734.0f, 495.0f, 780.0f),
        new Vector3(200.0f, 560.0f, 800.0f),
        new Vector3(1600.0f, 558.0f, 800.0f),
        new Vector3(2800.0f, 541.0f, 800.0f),
        new Vector3(850.0f, 560.0f, 800.0f),
        new Vector3(2250.0f, 560.0f, 800.0f),
        new Vector3(3400.0f, 560.0f, 800.0f),
        new Vector3(-100.0f, 635.0f, 800.0f),
        new Vector3(670.0f, 635.0f, 800.0f),
        new Vector3(1410.0f, 635.0f, 800.0f),
        new Vector3(2150.0f, 635.0f, 800.0f),
        new Vector3(-200.0f, 600.0f, 800.0f),
        new Vector3(2560.0f, 600.0f, 800.0f)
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
        new Vector2(0.1f, 0.1f),
        new Vector2(0.1f, 0.1f),
        new Vector2(0.1f, 0.1f),
        new Vector2(0.15f, 0.1f),
        new Vector2(0.15f, 0.1f),
        new Vector2(0.15f, 0.1f),
        new Vector2(0.4f, 0.3f),
        new Vector2(0.4f, 0.3f),
        new Vector2(0.4f, 0.3f),
        new Vector2(0.4f, 0.3f),
        new Vector2(0.6f, 0.4f),
        new Vector2(0.6f, 0.4f)
    };

    /// <summary>
    /// 风景重复间隔
    /// </summary>
    [NonSerialized]
    public static int[] LANDSCAPE_INTERVAL = new int[]{
        1622,
        1622,
        2112,
        2112,
        2112,
        2112,
        4000,
        4000,
        4000,
        4000,
        4000,
        4000,
        2960,
        2960,
        2960,
        2960,
        5520,
        5520
    };

}
