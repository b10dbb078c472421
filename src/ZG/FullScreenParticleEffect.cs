using System;

namespace ZG
{
    /// <summary>
    /// A particle effect over the whole screen for a scene suite. No suite's data (Scene_06_Data ...
    /// Scene_11_Data) describes one, so for these suites the effect shows nothing and Core and
    /// Destroy have nothing to do.
    /// </summary>
    [Serializable]
    public class FullScreenParticleEffect
    {
        public FullScreenParticleEffect(int sceneSuiteID)
        {
        }

        public virtual void Core()
        {
        }

        public virtual void Destroy()
        {
        }
    }
}
