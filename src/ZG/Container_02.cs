/*
 * Builds a container of type CONTAINER_02_TYPE and passes the position, drop list, runtime ID and
 * drop flag unchanged to BaseContainer.
 */
using System;
using System.Collections.Generic;

namespace ZG
{
    [Serializable]
    public class Container_02 : BaseContainer
    {
        [NonSerialized]
        private static int STATIC_OBJECT_TYPE = StaticObjectData.CONTAINER_02_TYPE;

        public Container_02(Transform staticObjTrans, int bornX, int bornZ, List<int> dropList, int runtimeID, bool drop) : 
            base(staticObjTrans, STATIC_OBJECT_TYPE, bornX, bornZ, dropList, runtimeID, drop) { }
    }
}
