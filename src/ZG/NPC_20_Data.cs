using System;

namespace ZG
{
    /// <summary>The face tables of NPC type 20 (NPCData.NPC_20_TYPE).</summary>
    [Serializable]
    public class NPC_20_Data : NpcFaceTable<NPC_20_Data>
    {
    }
}
