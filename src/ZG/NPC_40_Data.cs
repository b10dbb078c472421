using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 40 (NPCData.NPC_40_TYPE).</summary>
    [Serializable]
    public class NPC_40_Data : NpcFaceTable<NPC_40_Data>
    {
    }
}
