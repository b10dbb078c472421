///------------------------------------------
/// 文件名称：networking
/// 功能描述：Godot 侧的 Unity networking namespace 兼容类型
///
/// 创建日期：2026.5.29
///------------------------------------------

namespace ZG
{
/// <summary>
/// Values are implicit, 0 to 4 by order, so reordering members changes their numbers.
/// </summary>
public enum RPCMode
{
	Server,
	Others,
	OthersBuffered,
	All,
	AllBuffered
}

/// <summary>
/// Members carry explicit codes that are out of order, with gaps and negatives, so integers cast to
/// this type must match these exact numbers.
/// </summary>
public enum NetworkConnectionError
{
	NoError = 0,
	RSAPublicKeyMismatch = 21,
	InvalidPassword = 23,
	ConnectionFailed = 15,
	TooManyConnectedPlayers = 18,
	ConnectionBanned = 22,
	AlreadyConnectedToAnotherServer = 16,
	CreateSocketOrThreadFailure = -1,
	IncorrectParameters = -2,
	EmptyConnectTarget = -3,
	InternalDirectConnectFailed = -4,
	NATTargetNotConnected = 69,
	NATTargetConnectionLost = 71,
	NATPunchthroughFailed = 73
}

public enum NetworkDisconnection
{
	/// <summary>
	/// Disconnected reuses 21, but this is a separate enum type from NetworkConnectionError.
	/// </summary>
	LostConnection = 20,
	Disconnected = 21
}

public struct NetworkMessageInfo
{
	public NetworkPlayer sender;
	public double timestamp;
	public NetworkView networkView;
}

public enum NetworkPeerType
{
	Disconnected = 0,
	Server = 1,
	Client = 2,
	Connecting = 3
}

/// <summary>
/// Off is 0, so default-initialized values of this type equal Off.
/// </summary>
public enum NetworkStateSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable
}
}
