namespace ZG
{
    /// <summary>
    /// A player of the level. Its answers come from plain state that the level sets.
    /// </summary>
    public class BasicPlayer
    {
        internal bool _isLocal;

        public bool IsLocal()
        {
            return _isLocal;
        }
    }
}
