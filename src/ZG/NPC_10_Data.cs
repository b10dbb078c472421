using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 10 (NPCData.NPC_10_TYPE).</summary>
    [Serializable]
    public class NPC_10_Data : NpcFaceTable<NPC_10_Data>
    {
    }
}
