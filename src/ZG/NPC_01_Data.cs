using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 01 (NPCData.NPC_01_TYPE).</summary>
    [Serializable]
    public class NPC_01_Data : NpcFaceTable<NPC_01_Data>
    {
    }
}
