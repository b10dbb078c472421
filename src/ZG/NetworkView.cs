using System.Collections.Generic;

namespace ZG;

/// <summary>
/// UNET NetworkView - the replication vehicle for networked objects. Ownership is a
/// NetworkViewID; RPC maps to Network.SendRpc.
/// </summary>
public class NetworkView : Behaviour
{
    private NetworkViewID _viewID;
    public Component? observed;
    public NetworkStateSynchronization stateSynchronization = NetworkStateSynchronization.ReliableDeltaCompressed;
    public int group;

    public NetworkViewID viewID
    {
        get => _viewID;
        set
        {
            var old = _viewID;
            _viewID = value;
            // The previous id goes along so the registry can drop or re-key the old entry. This
            // runs on every assignment, including re-setting the same id.
            Network.RegisterView(this, old);
        }
    }
    public bool isMine => _viewID.isMine;
    public NetworkPlayer owner => _viewID.owner;

    public void RPC(string name, RPCMode mode, params object[] args) => Network.SendRpc(this, name, mode, args);
    public void RPC(string name, NetworkPlayer target, params object[] args) => Network.SendRpc(this, name, target, args);

    public static NetworkView Find(NetworkViewID viewID) => null!;

    internal override void OnDestroyed()
    {
        // Unregisters before base cleanup, while viewID and gameObject are still set.
        Network.UnregisterView(this);
        base.OnDestroyed();
    }

    internal override void RemapAfterClone(Component original, Dictionary<GameObject, GameObject> goMap, Dictionary<Component, Component> compMap)
    {
        // Only a reference into the cloned tree is redirected to its copy. An observed component
        // outside the tree keeps pointing at the original.
        if (observed != null && compMap.TryGetValue(observed, out var c)) observed = c;
    }

    internal override Component? CloneComponent()
    {
        var copy = new NetworkView { observed = observed, stateSynchronization = stateSynchronization, group = group };
        // The original's viewID/owner were pre-assigned by the spawning Network.Instantiate
        // (exact ids required for RPC routing); consume that assignment in instantiation order.
        if (Network.PendingCloneIds.Count > 0)
        {
            // Each clone takes the next queued id and owner, so clones must be made in the same
            // order the ids were queued.
            var (id, own) = Network.PendingCloneIds.Dequeue();
            copy.viewID = new NetworkViewID(id, own);
        }
        return copy;
    }
}
