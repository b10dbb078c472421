/*
 * Defines a static level object for infinite mode that hands its buff list to BaseInfinite. It
 * passes its own type code, and activation defers entirely to the base behavior.
 */
using System;
using System.Collections.Generic;

using MUFrameWork;

using UnityEngine;

namespace ZG
{   
    // ----------------------------------------------------
    // 无限模式类型的静态物体，用于吸取补给的静态物体
    // ----------------------------------------------------
    [Serializable()]
    public class Infinite_01 : BaseInfinite
    {
        // 静态物体类型
        [NonSerialized()]
        private static int STATIC_OBJECT_TYPE = StaticObjectData.INFINITE_01_TYPE;

        /// <summary>
        /// Forwards every argument to the base class unchanged, inserting STATIC_OBJECT_TYPE as the
        /// type.
        /// </summary>
        public Infinite_01(Transform staticObjTrans, 
                           int bornX, 
                           int bornZ,                             
                           List<InfiniteBuffMeta> buffList,
                           int runtimeID) : base(staticObjTrans, 
                                                         STATIC_OBJECT_TYPE,                                                             
                                                             bornX, 
                                                             bornZ,  
                                                             buffList,                                                            
                                                             runtimeID) 
        { 
        }         
        
        // 激活吸收补给
        public override void Active(bool isLocal) 
        {
            // Adds nothing of its own: the isLocal flag reaches the base activation as given.
            base.Active(isLocal);
        }               
    }
}
