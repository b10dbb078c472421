/*
 * Pairs a buff type code with a ratio. The five static codes, 0x01 to 0x05, are the values that
 * InfiniteButton checks one by one to choose what a picked buff does.
 */
using System;

using UnityEngine;

namespace ZG
{
    // ----------------------------------------------------
    // 无限模式的Buff类型的元数据
    // ----------------------------------------------------
    [Serializable()]
    public class InfiniteBuffMeta
    {
        // 无限模式的buff的类型常量定义
        [NonSerialized()]
        public static int HP_BUFF_TYPE = 0x01;

        [NonSerialized()]
        public static int AMMO_BUFF_TYPE = 0x02;

        [NonSerialized()]
        public static int ATK_BUFF_TYPE = 0x03;

        [NonSerialized()]
        public static int LIFE_BUFF_TYPE = 0x04;

        [NonSerialized()]
        public static int STORE_BUFF_TYPE = 0x05;        

        // Buff指数类型
        protected float _ratio;

        // Buff类型
        protected int _type; 
        
        /// <summary>
        /// Stores the values without checking them, so an unknown type code is only rejected later,
        /// when a button that holds this meta is activated.
        /// </summary>
        public InfiniteBuffMeta(int type, float ratio)
        {
            // 初始化参数
            _type = type;           
            _ratio = ratio;
        } 
        
        public virtual int GetBuffType() 
        {
            return _type;
        }   
        
        public virtual float GetRatio() 
        {
            return _ratio;
        }

        public virtual void Act()
        {
            Debug.Log("Type: " + _type + " , Ratio: " + _ratio);
        }       
    }
}
