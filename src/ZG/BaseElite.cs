using System;

namespace ZG
{
    /// <summary>
    /// What makes an NPC an elite: an icon over its head, which flashes when the elite acts, and the
    /// elite's own behaviour in Start (once, when the NPC is born) and Core (each frame).
    /// </summary>
    [Serializable]
    public class BaseElite
    {
        public int ELITE_TYPE_ID;
        protected BaseNPC _npc;
        private readonly Transform _icon;
        private readonly Flasher _iconFlasher;

        public BaseElite(BaseNPC npc)
        {
            _npc = npc;
            _icon = ((GameObject)Object.Instantiate(Resources.Load(NPCData.ELITE_ICON_RESOURCE_PATH))).transform;
            _iconFlasher = new Flasher((Renderer)_icon.GetComponentInChildren(typeof(Renderer)), NPCData.ELITE_ICON_FLASH_COLOR,
                0.1f, 0.1f, 0.1f, Flasher.MAINCOLOR);
        }

        public virtual void Start()
        {
        }

        public virtual void Core()
        {
            _icon.position = _npc.GetPosition() + new Vector3(0, NPCData.ELITE_ICON_HEIGHT, 0);
            _iconFlasher.Core();
        }

        /// <summary>The player is up and within range in the x-z plane.</summary>
        protected bool PlayerInEffectRange(BasicPlayer player, float range)
        {
            if (player == null || player.IsDied())
            {
                return false;
            }
            Vector3 p = player.GetPosition(), n = _npc.GetPosition();
            return Vector2.Distance(new Vector2(p.x, p.z), new Vector2(n.x, n.z)) <= range;
        }

        protected void ShowIconFlashEffect()
        {
            _iconFlasher.ActFlash(NPCData.ELITE_ICON_FLASH_TIMES);
        }

        public virtual void Destroy()
        {
            Object.Destroy(_icon.gameObject);
        }
    }
}
