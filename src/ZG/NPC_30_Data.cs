using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 30 (NPCData.NPC_30_TYPE).</summary>
    [Serializable]
    public class NPC_30_Data : NpcFaceTable<NPC_30_Data>
    {
    }
}
