namespace ZG
{
    /// <summary>
    /// The level's script on the BasicLevel object. It builds the level when it wakes and runs it
    /// each frame; game code reaches the running level through its static levelManager. In a coop
    /// session the object carries the level's network view (the same id on both sides), and the two
    /// levels talk through the RPCs below.
    /// </summary>
    public class MonoBasicLevel : MonoBehaviour
    {
        public static LevelManager levelManager;

        [System.NonSerialized] public static int LEVEL_VIEW_ID = 1;

        private LevelManager _levelManager;

        private void Awake()
        {
            if (CoopSession.Active)
            {
                var view = (NetworkView)gameObject.AddComponent(typeof(NetworkView));
                view.viewID = new NetworkViewID(LEVEL_VIEW_ID, 0);
                Network.Event += OnNetworkEvent;
            }
            _levelManager = new LevelManager();
            if (CoopSession.Active && !Network.isServer)
            {
                networkView.RPC("ClientReady", RPCMode.Server);
            }
        }

        /// <summary>The other side went away: the two-player level ends offline.</summary>
        private void OnNetworkEvent(string message, object detail)
        {
            if (message == "OnDisconnectedFromServer" || message == "OnPlayerDisconnected")
            {
                _levelManager.EndLevel(LevelManager.LEVEL_END_OFFLINE);
            }
        }

        private void Update()
        {
            _levelManager.Core();
        }

        private void OnDestroy()
        {
            Network.Event -= OnNetworkEvent;
            _levelManager.Destroy();
        }

        // What the other side's level sends.
        private void PlayerState(float x, float z, bool faceLeft, float hp)
        {
            _levelManager.GetRemotePlayer()?.SetRemoteState(x, z, faceLeft, hp);
        }

        private void PlayerHit(float damage)
        {
            _levelManager.GetPlayer().BeAttack(damage);
        }

        private void Halt()
        {
            _levelManager.GetPlayer().SetHalt();
        }

        private void SpawnNPC(int runtimeID, int typeID, float x, float z)
        {
            _levelManager.AddNPCMirror(runtimeID, typeID, new Vector3(x, 0, z));
        }

        private void NPCState(int runtimeID, float x, float z)
        {
            _levelManager.FindNPC(runtimeID)?.SetRemoteState(x, z);
        }

        private void NPCDie(int runtimeID, int killerID)
        {
            _levelManager.FindNPC(runtimeID)?.BeHit(false, float.MaxValue, 0, 0, killerID == Network.player.id ? _levelManager.GetPlayer() : null);
        }

        private void ClientReady()
        {
            _levelManager.OnClientReady();
        }

        private void ClientAchievement(int id)
        {
            AchivementGeneralLogic.TriggerAchivement(1, id, false);
        }

        private void LevelEnd(int status)
        {
            _levelManager.EndLevel(status);
        }

        /// <summary>The client's blow on a host NPC: the host applies it, with the client's player as the attacker.</summary>
        private void NPCHit(int runtimeID, bool isFromLeft, float damage, int retreatDistance, float retreatRadian)
        {
            _levelManager.FindNPC(runtimeID)?.BeHit(isFromLeft, damage, retreatDistance, retreatRadian, _levelManager.GetRemotePlayer());
        }
    }
}
