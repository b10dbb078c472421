using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 60 (NPCData.NPC_60_TYPE).</summary>
    [Serializable]
    public class NPC_60_Data : NpcFaceTable<NPC_60_Data>
    {
    }
}
