using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 70 (NPCData.NPC_70_TYPE).</summary>
    [Serializable]
    public class NPC_70_Data : NpcFaceTable<NPC_70_Data>
    {
    }
}
