/*
 * Builds the facial animation shown when a non-player character is hit. BaseCharacterFace receives
 * the shared hit face ID and priority from CharacterFaceData, along with five type-specific
 * values. Those values come from whichever of the eight NPC_xx_Data holders matches the
 * constructor's type ID, each looked up by SelectByType with that same ID.
 */
namespace ZG{
    /// <summary>
    /// Serializable must be stated on each class that needs it, since the attribute is not
    /// inherited from BaseCharacterFace.
    /// </summary>
    [System.Serializable]
    public  class NPCHitFace : BaseCharacterFace {
        /// <summary>
        /// The first two arguments are constant across NPC types, while the rest are chosen per
        /// type. Every candidate field in each call is read before the choice is made. A type ID
        /// outside the known set throws from the first SelectByType call, and the object is never
        /// built.
        /// </summary>
        public NPCHitFace(int NPCTypeID) : base(
                CharacterFaceData.NPC_HIT_FACE_ID,
                CharacterFaceData.NPC_HIT_FACE_PRIORITY,
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_HIT_FACE_TIME,
                    NPC_10_Data.NPC_HIT_FACE_TIME,
                    NPC_20_Data.NPC_HIT_FACE_TIME,
                    NPC_30_Data.NPC_HIT_FACE_TIME,
                    NPC_40_Data.NPC_HIT_FACE_TIME,
                    NPC_50_Data.NPC_HIT_FACE_TIME,
                    NPC_60_Data.NPC_HIT_FACE_TIME,
                    NPC_70_Data.NPC_HIT_FACE_TIME),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_10_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_20_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_30_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_40_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_50_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_60_Data.NPC_HIT_FACE_UV_LIST,
                    NPC_70_Data.NPC_HIT_FACE_UV_LIST),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_HIT_FACE_ID,
                    NPC_10_Data.NPC_HIT_FACE_ID,
                    NPC_20_Data.NPC_HIT_FACE_ID,
                    NPC_30_Data.NPC_HIT_FACE_ID,
                    NPC_40_Data.NPC_HIT_FACE_ID,
                    NPC_50_Data.NPC_HIT_FACE_ID,
                    NPC_60_Data.NPC_HIT_FACE_ID,
                    NPC_70_Data.NPC_HIT_FACE_ID),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_10_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_20_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_30_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_40_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_50_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_60_Data.NPC_HIT_FACE_SEQUENCE_TIME,
                    NPC_70_Data.NPC_HIT_FACE_SEQUENCE_TIME),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_10_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_20_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_30_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_40_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_50_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_60_Data.NPC_HIT_FACE_SEQUENCE_ID,
                    NPC_70_Data.NPC_HIT_FACE_SEQUENCE_ID)){
        }

        /// <summary>
        /// Walks the NPCData type constants in a fixed order and returns the argument at the
        /// matching position. For example, an ID equal to NPCData.NPC_01_TYPE returns npc01, the
        /// first candidate. The method is generic, so one chain covers every field type, and the
        /// earliest matching constant takes precedence.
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
                // Reached when NPCTypeID equals none of the eight constants; it throws a general
                // Exception with MoleExceptions.INVALID_STATE_EXCEPTION instead of returning a
                // value.
                throw new System.Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
        }
    }
}
