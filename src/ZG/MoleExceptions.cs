using System;

namespace ZG
{
    /// <summary>The messages of the exceptions the game throws.</summary>
    public class MoleExceptions
    {
        [NonSerialized] public static string INVALID_STATE_EXCEPTION = "Invalid state";
    }
}
