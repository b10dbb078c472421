using System;

namespace ZG
{
    /// <summary>
    /// The roles' texture UVs. GlobalVars.InitUV already fits the UV tables to the meshes, and the
    /// game keeps no role UV state of its own yet, so Init has nothing to set up.
    /// </summary>
    [Serializable]
    public class RoleUVGeneralLogic
    {
        public static void Init()
        {
        }
    }
}
