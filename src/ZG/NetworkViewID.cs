namespace ZG;

/// <summary>The id that names one network view on every peer; 0 is no id.</summary>
public struct NetworkViewID
{
    internal readonly int id;
    internal readonly int ownerId;

    public NetworkViewID(int id) : this(id, Network.player.id) { }

    internal NetworkViewID(int id, int ownerId)
    {
        this.id = id;
        this.ownerId = ownerId;
    }

    public NetworkPlayer owner => new(ownerId);
    public bool isMine => ownerId == Network.player.id;

    public override string ToString() => $"ViewID {id}";
}
