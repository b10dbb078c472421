using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 50 (NPCData.NPC_50_TYPE).</summary>
    [Serializable]
    public class NPC_50_Data : NpcFaceTable<NPC_50_Data>
    {
    }
}
