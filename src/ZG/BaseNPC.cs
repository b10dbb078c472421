namespace ZG
{
    /// <summary>
    /// An enemy of the level. Its answers come from plain state that the level sets.
    /// </summary>
    public class BaseNPC
    {
        internal bool _isDying;

        public bool IsDying()
        {
            return _isDying;
        }
    }
}
