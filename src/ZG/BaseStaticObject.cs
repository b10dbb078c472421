using System;

namespace ZG
{
    /// <summary>
    /// What the level's static objects share: a view taken from the static object prefab, which holds
    /// one child per type (StaticObjectData.STATIC_OBJECT_TRANSFORM_PATH) of which only its own type's
    /// is kept, a place on the ground and a collision radius.
    /// </summary>
    [Serializable]
    public class BaseStaticObject : ICollision
    {
        protected readonly int _type;
        protected readonly int _runtimeID;
        protected readonly Transform _transform;
        protected bool _isDead;

        public BaseStaticObject(int type, int bornX, int bornZ, int runtimeID)
            : this(NewView(type), type, bornX, bornZ, runtimeID)
        {
        }

        public BaseStaticObject(Transform staticObjTrans, int type, int bornX, int bornZ, int runtimeID)
        {
            _type = type;
            _runtimeID = runtimeID;
            _transform = staticObjTrans;
            _transform.position = new Vector3(bornX, bornZ * LevelConstants.Z_Y_RATIO, bornZ);
        }

        /// <summary>An instance of the static object prefab showing only the given type.</summary>
        public static Transform NewView(int type)
        {
            var view = (GameObject)Object.Instantiate(Resources.Load(StaticObjectData.STATIC_OBJECT_RESOURCES_PATH));
            foreach (Transform child in view.transform.children.ToArray())
            {
                if (child.gameObject.name != StaticObjectData.STATIC_OBJECT_TRANSFORM_PATH[type])
                {
                    Object.Destroy(child.gameObject);
                }
            }
            return view.transform;
        }

        public virtual int GetRuntimeID()
        {
            return _runtimeID;
        }

        public virtual Vector3 GetPosition()
        {
            return _transform.position;
        }

        public virtual int GetCollisionRadius()
        {
            return StaticObjectData.STATIC_OBEJCT_COLLISION_RADIUS[_type];
        }

        public virtual bool IsDead()
        {
            return _isDead;
        }

        public virtual void Core()
        {
        }

        public virtual void Destroy()
        {
            _isDead = true;
            Object.Destroy(_transform.gameObject);
        }
    }
}
