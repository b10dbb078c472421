namespace ZG;

/// <summary>A peer of the network session; 0 is the server, and this instance's own id when there is no connection.</summary>
public struct NetworkPlayer
{
    internal readonly int id;

    internal NetworkPlayer(int id) => this.id = id;

    public override string ToString() => id.ToString();
}
