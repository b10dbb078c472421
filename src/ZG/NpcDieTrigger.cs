/*
 * Pairs an NPC ID with a callback, both fixed at construction and read through virtual getters
 * that subclasses may override; the callback is never invoked here.
 */
namespace ZG{
    using System;
    [System.Serializable]
    public class NpcDieTrigger{
        private int _npcID;
        private Action _callback;

        public NpcDieTrigger(int npcID, Action callback){
            _npcID = npcID;
            _callback = callback;
        }

        public virtual int GetNpcID(){
            return _npcID;
        }

        public virtual Action GetCallback(){
            return _callback;
        }
    }
}
