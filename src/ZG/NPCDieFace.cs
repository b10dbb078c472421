/*
 * Builds the death facial animation of a non-player character by handing BaseCharacterFace a face
 * ID and priority shared by all types from CharacterFaceData, plus five values that depend on the
 * NPC type. Each of those five values comes from one of eight NPC_xx_Data holders. The type ID is
 * resolved separately for each value by SelectByType, so one ID always draws all five from the
 * same holder.
 */
namespace ZG{
    /// <summary>
    /// The Serializable attribute is not inherited, so it has to be declared here for this subclass
    /// to take part in .NET serialization.
    /// </summary>
    [System.Serializable]
    public  class NPCDieFace : BaseCharacterFace {
        /// <summary>
        /// Only the last five base arguments vary with NPCTypeID. C# evaluates every candidate
        /// argument before SelectByType runs, so all eight data fields are read even though only
        /// one is kept. An unknown ID throws at the first SelectByType call, so no face object is
        /// created.
        /// </summary>
        public NPCDieFace(int NPCTypeID) : base(
                CharacterFaceData.NPC_DIE_FACE_ID, 
                CharacterFaceData.NPC_DIE_FACE_PRIORITY, 
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_DIE_FACE_TIME,
                    NPC_10_Data.NPC_DIE_FACE_TIME,
                    NPC_20_Data.NPC_DIE_FACE_TIME,
                    NPC_30_Data.NPC_DIE_FACE_TIME,
                    NPC_40_Data.NPC_DIE_FACE_TIME,
                    NPC_50_Data.NPC_DIE_FACE_TIME,
                    NPC_60_Data.NPC_DIE_FACE_TIME,
                    NPC_70_Data.NPC_DIE_FACE_TIME), 
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_10_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_20_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_30_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_40_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_50_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_60_Data.NPC_DIE_FACE_UV_LIST,
                    NPC_70_Data.NPC_DIE_FACE_UV_LIST), 
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_DIE_FACE_ID,
                    NPC_10_Data.NPC_DIE_FACE_ID,
                    NPC_20_Data.NPC_DIE_FACE_ID,
                    NPC_30_Data.NPC_DIE_FACE_ID,
                    NPC_40_Data.NPC_DIE_FACE_ID,
                    NPC_50_Data.NPC_DIE_FACE_ID,
                    NPC_60_Data.NPC_DIE_FACE_ID,
                    NPC_70_Data.NPC_DIE_FACE_ID), 
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_10_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_20_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_30_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_40_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_50_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_60_Data.NPC_DIE_FACE_SEQUENCE_TIME,
                    NPC_70_Data.NPC_DIE_FACE_SEQUENCE_TIME),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_10_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_20_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_30_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_40_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_50_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_60_Data.NPC_DIE_FACE_SEQUENCE_ID,
                    NPC_70_Data.NPC_DIE_FACE_SEQUENCE_ID)){
        }

        /// <summary>
        /// Returns the candidate whose position matches NPCTypeID among the NPCData type constants,
        /// tested in the order 01, 10, 20 and so on up to 70. For example, an ID equal to
        /// NPCData.NPC_30_TYPE returns npc30, the fourth candidate. Being generic, the same helper
        /// serves every field type. If two constants shared a value, the earlier branch would win.
        /// </summary>
        private static T SelectByType<T>(int NPCTypeID, T npc01, T npc10, T npc20, T npc30, T npc40, T npc50, T npc60, T npc70){
            if (NPCTypeID == NPCData.NPC_01_TYPE){
                return npc01;
            }else if (NPCTypeID == NPCData.NPC_10_TYPE){
                return npc10;
            }else if (NPCTypeID == NPCData.NPC_20_TYPE){
                return npc20;
            }else if (NPCTypeID == NPCData.NPC_30_TYPE){
                return npc30;
            }else if (NPCTypeID == NPCData.NPC_40_TYPE){
                return npc40;
            }else if (NPCTypeID == NPCData.NPC_50_TYPE){
                return npc50;
            }else if (NPCTypeID == NPCData.NPC_60_TYPE){
                return npc60;
            }else if (NPCTypeID == NPCData.NPC_70_TYPE){
                return npc70;
            }else{
                // Any ID matching none of the eight constants ends here with a plain Exception
                // carrying MoleExceptions.INVALID_STATE_EXCEPTION; there is no default face to
                // fall back to.
                throw new System.Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
        }
    }
}
