/*
 * Pairs a count with a callback, set once in the constructor and exposed through overridable
 * getters; the count is stored as given, without any range check.
 */
namespace ZG{
    using System;
    [System.Serializable]
    public class NpcLeftCountTrigger{
        private int _count;
        private Action _callback;

        public NpcLeftCountTrigger(int count, Action callback){
            _count = count;
            _callback = callback;
        }

        public virtual int GetCount(){
            return _count;
        }

        public virtual Action GetCallback(){
            return _callback;
        }
    }
}
