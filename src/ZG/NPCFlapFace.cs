/*
 * Builds the flap facial animation of a non-player character. A fixed face ID and priority come
 * from CharacterFaceData, and the timing, UV list, face ID, sequence time and sequence ID come
 * from the NPC_xx_Data holder matching the given type. The constructor passes all of these
 * straight to BaseCharacterFace, choosing each per-type value through SelectByType with the same
 * ID.
 */
namespace ZG{
    /// <summary>
    /// The attribute is declared again here because SerializableAttribute does not carry over from
    /// a base class.
    /// </summary>
    [System.Serializable]
    public  class NPCFlapFace : BaseCharacterFace {
        /// <summary>
        /// The shared flap ID and priority are passed unchanged. Each of the five SelectByType
        /// calls receives the same NPC type ID, so the chosen values stay consistent with one
        /// another. All eight candidates in every call are evaluated eagerly before selection. If
        /// the ID is not recognised, construction fails with an exception.
        /// </summary>
        public NPCFlapFace(int NPCTypeID) : base(
                CharacterFaceData.NPC_FLAP_FACE_ID,
                CharacterFaceData.NPC_FLAP_FACE_PRIORITY,
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_FLAP_FACE_TIME,
                    NPC_10_Data.NPC_FLAP_FACE_TIME,
                    NPC_20_Data.NPC_FLAP_FACE_TIME,
                    NPC_30_Data.NPC_FLAP_FACE_TIME,
                    NPC_40_Data.NPC_FLAP_FACE_TIME,
                    NPC_50_Data.NPC_FLAP_FACE_TIME,
                    NPC_60_Data.NPC_FLAP_FACE_TIME,
                    NPC_70_Data.NPC_FLAP_FACE_TIME),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_10_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_20_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_30_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_40_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_50_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_60_Data.NPC_FLAP_FACE_UV_LIST,
                    NPC_70_Data.NPC_FLAP_FACE_UV_LIST),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_FLAP_FACE_ID,
                    NPC_10_Data.NPC_FLAP_FACE_ID,
                    NPC_20_Data.NPC_FLAP_FACE_ID,
                    NPC_30_Data.NPC_FLAP_FACE_ID,
                    NPC_40_Data.NPC_FLAP_FACE_ID,
                    NPC_50_Data.NPC_FLAP_FACE_ID,
                    NPC_60_Data.NPC_FLAP_FACE_ID,
                    NPC_70_Data.NPC_FLAP_FACE_ID),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_10_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_20_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_30_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_40_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_50_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_60_Data.NPC_FLAP_FACE_SEQUENCE_TIME,
                    NPC_70_Data.NPC_FLAP_FACE_SEQUENCE_TIME),
                SelectByType(NPCTypeID,
                    NPC_01_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_10_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_20_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_30_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_40_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_50_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_60_Data.NPC_FLAP_FACE_SEQUENCE_ID,
                    NPC_70_Data.NPC_FLAP_FACE_SEQUENCE_ID)){
        }

        /// <summary>
        /// Compares NPCTypeID with each NPCData type constant in turn and returns the argument in
        /// the matching slot. For example, NPCData.NPC_60_TYPE yields npc60, the seventh candidate.
        /// Because the type parameter is generic, the same comparison chain picks values of any
        /// field type. The first matching constant wins if values repeat.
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
                // An unrecognised type ID raises a general Exception with
                // MoleExceptions.INVALID_STATE_EXCEPTION, so callers must pass one of the eight
                // NPCData type constants.
                throw new System.Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
        }
    }
}
