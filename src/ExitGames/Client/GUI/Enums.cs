/*
 * Declares enumerations and one interface shared across the game and its networking layer. Several
 * enums pin explicit numeric values, so reordering their members does not change what each name
 * converts to.
 */
using UnityEngine;

public enum CharacterState {
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

public enum CloudRegionCode {
    eu = 0,
    us = 1,
    asia = 2,
    jp = 3,
    /// <summary>
    /// au is 5 and none is 4, so declaration order differs from numeric order; casts to and from
    /// int depend on these exact values.
    /// </summary>
    au = 5,
    none = 4,
}

public enum ConnectionState {
    Disconnected,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication
}

public enum CustomAuthenticationType : byte {
    Custom = 0,
    Steam = 1,
    Facebook = 2,
    /// <summary>
    /// None uses byte.MaxValue (255), which keeps it apart from the low codes.
    /// </summary>
    None = byte.MaxValue
}

/// <summary>
/// Implementers get a PhotonStream and a PhotonMessageInfo on each call; only the contract is
/// declared here.
/// </summary>
public interface IPunObservable {
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

internal enum JoinType {
    CreateGame,
    JoinGame,
    JoinRandomGame,
    JoinOrCreateOnDemand
}

public enum LobbyType : byte {
    Default = 0,
    /// <summary>
    /// SqlLobby is 2, and no member has the value 1.
    /// </summary>
    SqlLobby = 2
}

public enum MatchmakingMode : byte {
    FillRoom = 0,
    SerialMatching = 1,
    RandomMatching = 2
}

public enum OnSerializeRigidBody {
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}

public enum OnSerializeTransform {
    OnlyPosition,
    OnlyRotation,
    OnlyScale,
    PositionAndRotation,
    All
}

public enum OwnershipOption {
    Fixed,
    Takeover,
    Request
}

public enum PhotonLogLevel {
    ErrorsOnly,
    Informational,
    Full
}

/// <summary>
/// Has the same names and values as CharacterState but is a separate type, so converting between
/// them needs a cast.
/// </summary>
public enum PickupCharacterState {
    Idle = 0,
    Walking = 1,
    Trotting = 2,
    Running = 3,
    Jumping = 4,
}

public enum ServerConnection {
    MasterServer,
    GameServer,
    NameServer
}

public enum ViewSynchronization {
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange
}

namespace ExitGames.Client.GUI {
    public enum GizmoType {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
