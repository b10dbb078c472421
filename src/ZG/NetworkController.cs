using System;

namespace ZG
{
    /// <summary>The controller of the other side's player: it is moved by what that side sends, never by input here.</summary>
    [Serializable]
    public class NetworkController : IController
    {
        public virtual int GetButtonStateByID(int btnID)
        {
            return GlobalVars.BUTTON_UP;
        }

        public virtual int GetMoveAngle()
        {
            return 0;
        }

        public virtual bool IsMoving()
        {
            return false;
        }
    }
}
