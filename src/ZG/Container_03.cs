/*
 * Builds a container of type CONTAINER_03_TYPE and passes the position, drop list, runtime ID and
 * drop flag unchanged to BaseContainer.
 */
using System;
using System.Collections.Generic;

namespace ZG
{
    [Serializable]
    public class Container_03 : BaseContainer
    {
        [NonSerialized]
        private static int STATIC_OBJECT_TYPE = StaticObjectData.CONTAINER_03_TYPE;

        public Container_03(Transform staticObjTrans, int bornX, int bornZ, List<int> dropList, int runtimeID, bool drop) : 
            base(staticObjTrans, STATIC_OBJECT_TYPE, bornX, bornZ, dropList, runtimeID, drop) { }
    }
}
