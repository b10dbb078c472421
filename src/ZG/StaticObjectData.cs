/*
 * Holds tuning values for static map objects (containers, pickups, barriers and target points) as
 * public static fields, plus two helpers that scale money rewards by difficulty. The per-type
 * tables are 11-entry arrays indexed by the type ids 0–10, with slot 0 for the empty type. A
 * type's resource path, drop chance, collision radius and max HP are therefore all read with the
 * same index. Two small trigger classes pair an object id or a count with a callback for other
 * code to hold.
 */
using Godot;
using System;

namespace ZG
{
	[System.Serializable]
	public class StaticObjectData
	{
		// 分类数量
		[System.NonSerialized] public static int CONTAINER_CATEGORY_ID = 1;                  // 容器分类ID
		[System.NonSerialized] public static int GOOD_CATEGORY_ID = 2;                       // 物品分类ID
		[System.NonSerialized] public static int BARRIER_CATEGORY_ID = 3;                    // 障碍物分类ID
		[System.NonSerialized] public static int AREA_CATEGORY_ID = 4;                       // 区域分类ID

		// 种类数量
		[System.NonSerialized] public static int STATIC_OBJECT_TYPE_NUM = 10;                // 静态物品种类数量

		// 类型数量
		[System.NonSerialized] public static int NULL_TYPE = 0;                              // 无静态物品
		[System.NonSerialized] public static int CONTAINER_01_TYPE = 1;                      // 容器物品
		[System.NonSerialized] public static int AMMO_01_TYPE = 2;                           // 弹药包物品
		[System.NonSerialized] public static int MONEY_01_TYPE = 3;                          // 金币袋物品
		[System.NonSerialized] public static int MEDIC_01_TYPE = 4;                          // 医疗包物品
		[System.NonSerialized] public static int BARRIER_01_TYPE = 5;                        // 障碍物物品
		[System.NonSerialized] public static int DESTINATION_01_TYPE = 6;                    // 目标点物品
		[System.NonSerialized] public static int CONTAINER_02_TYPE = 7;                      // 弹药补给箱
		[System.NonSerialized] public static int CONTAINER_03_TYPE = 8;                      // 医疗补给箱
		[System.NonSerialized] public static int MONEY_02_TYPE = 9;                          // 金币补给堆
		/// <summary>
		/// Type ids index every per-type array below, so a new type needs a value appended to each
		/// array at the matching position.
		/// </summary>
		[System.NonSerialized] public static int INFINITE_01_TYPE = 10;                      // 无限资源补给箱

		// 所有静态物品资源路径
		[System.NonSerialized] public static string STATIC_OBJECT_RESOURCES_PATH = "StaticObject/Item_01_Step_05";

		// 静态物体变换资源路径
		[System.NonSerialized] public static string[] STATIC_OBJECT_TRANSFORM_PATH = { string.Empty, "Container_01", "Ammo_01", "Money_01", "Medic_01", "Barrier_01", "Destination_01", "Container_02", "Container_03", "Money_02", "Infinite_01" };

		// 容器掉落物品的概率
		[System.NonSerialized] public static float[] CONTAINER_DROP_POSSIBILITY = { 0, 1, 0, 0, 0, 0, 0, 1, 1, 0, 0 };

		// 静态物体的碰撞半径
		[System.NonSerialized] public static int[] STATIC_OBEJCT_COLLISION_RADIUS = { -1, 80, 60, 60, 60, 70, 70, 80, 80, 60, 60 };
		[System.NonSerialized] public static int STATIC_OBJECT_COLLISION_CRITICAL_EDGE = 4;

		// 不同物体生命值最大值
		[System.NonSerialized] public static float[] HP_MAX_VALUE = { 0, 40, 0, 0, 0, 0, 0, 40, 40, 0, 0 };

		// 物体受击闪烁
		[System.NonSerialized] public static Color HIT_FLASH_COLOR = new Color(1f, 0.941f, 0.427f, 1f);
		/// <summary>
		/// One hit flash lasts up, hold and down time together, 0.12 seconds, repeated
		/// HIT_FLASH_TIMES times.
		/// </summary>
		[System.NonSerialized] public static float HIT_FLASH_UP_TIME = 0.04f;
		[System.NonSerialized] public static float HIT_FLASH_HOLD_TIME = 0.04f;
		[System.NonSerialized] public static float HIT_FLASH_DOWN_TIME = 0.04f;
		[System.NonSerialized] public static int HIT_FLASH_TIMES = 1;

		// 静态物体礼物数据
		[System.NonSerialized] public static float AMMO_INCREASE_RATIO = 0.25f;
		[System.NonSerialized] public static float PVP_AMMO_INCREASE_RATIO = 0.25f;
		[System.NonSerialized] public static float MEDIC_INCREASE_RATIO = 0.2f;
		/// <summary>
		/// Private base values are reached only through the GET_MONEY_ helpers, which apply the
		/// difficulty ratio.
		/// </summary>
		[System.NonSerialized] private static float MONEY_01_INCREASE_VALUE = 10.5f;
		[System.NonSerialized] private static float MONEY_02_INCREASE_VALUE = 3.5f;
		[System.NonSerialized] public static float DROP_GOOD_RADIUS = 100; // 不到100的距离就掉落好东西

		// 礼物闪烁颜色
		[System.NonSerialized] public static Color GOOD_FLASH_COLOR = new Color(1f, 1f, 1f, 0.1f);
		[System.NonSerialized] public static float GOOD_FLASH_UP_TIME = 0.125f;
		[System.NonSerialized] public static float GOOD_FLASH_HOLD_TIME = 0.0f;
		[System.NonSerialized] public static float GOOD_FLASH_DOWN_TIME = 0.125f;
		[System.NonSerialized] public static int GOOD_FLASH_TIMES = 9;

		// 礼物存活时间
		[System.NonSerialized] public static float LIFE_TIME = 15.0f;
		/// <summary>
		/// Static initializers run in textual order, so the GOOD_FLASH_ fields above must stay
		/// declared before this line. With the current values it is (0.125 + 0 + 0.125) × 9 = 2.25
		/// seconds.
		/// </summary>
		[System.NonSerialized] public static float FLASH_TIME = (GOOD_FLASH_UP_TIME + GOOD_FLASH_HOLD_TIME + GOOD_FLASH_DOWN_TIME) * GOOD_FLASH_TIMES;

        /// <summary>
        /// Multiplies the base by the ratio for hardLevel and truncates toward zero, so a ratio of
        /// 1.5 gives 10.5 × 1.5 = 15.75, which becomes 15. A hardLevel outside the list's range
        /// throws.
        /// </summary>
        public static int GET_MONEY_01_INCREASE_VALUE(int hardLevel)
        {
			return (int)(MONEY_01_INCREASE_VALUE * NPCData.HARD_LEVEL_MONEY_RATIO_LIST[hardLevel]);
		}

		public static int GET_MONEY_02_INCREASE_VALUE(int hardLevel)
		{
			// Same scaling for the supply pile: with a ratio of 1.5, 3.5 × 1.5 = 5.25 becomes 5.
			return (int)(MONEY_02_INCREASE_VALUE * NPCData.HARD_LEVEL_MONEY_RATIO_LIST[hardLevel]);
		}
	}

	[System.Serializable]
	public class StaticObjectDieTrigger
	{
		/// <summary>
		/// Only stores the id and callback; nothing here invokes the callback, and the getters are
		/// virtual so subclasses may supply other values.
		/// </summary>
		private int _staticObjectID;
		private Action _callback;

		public StaticObjectDieTrigger(int staticObjectID, Action callback)
		{
			_staticObjectID = staticObjectID;
			_callback = callback;
		}

		public virtual int GetStaticObjectID()
		{
			return _staticObjectID;
		}

		public virtual Action GetCallback() { return _callback; }
	}

	[System.Serializable]
	public class StaticObjectLeftCountTrigger
	{
		/// <summary>
		/// Pairs a remaining-object count with the callback tied to it; as with the die trigger,
		/// the callback is only returned, never called here.
		/// </summary>
		private int _count;
		private Action _callback;

		public StaticObjectLeftCountTrigger(int count, Action callback)
		{
			_count = count;
			_callback = callback;
		}

		public virtual int GetCount()
		{
			return _count;
		}

		public virtual Action GetCallback() { return _callback; }
	}
}
