// Stand-in for Unity's UNet networking, in one process: the server and every client run here and
// share one set of objects, like copies of the game on one machine. Commands and client RPCs run
// where they are called, as a host's own calls do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Networking;

[AttributeUsage(AttributeTargets.Field)]
public class SyncVarAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Method)]
public class CommandAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Method)]
public class ClientRpcAttribute : Attribute { }

public class NetworkBehaviour : MonoBehaviour
{
    public bool isServer => NetworkServer.active;

    /// <summary>The object is the player of a connection that StartHost or StartClient made here.</summary>
    public bool isLocalPlayer => NetworkServer.connections.Any(c => c.local && c.playerControllers.Any(p => p.gameObject == gameObject));
}

public class PlayerController
{
    public GameObject gameObject;
}

/// <summary>A connection made other than by StartHost or StartClient stands for a client on another machine.</summary>
public class NetworkConnection
{
    internal bool local;

    public bool isReady;
    public List<PlayerController> playerControllers = new();
}

public static class NetworkServer
{
    public static bool active;
    public static readonly List<NetworkConnection> connections = new();

    public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
    {
        conn.playerControllers.Add(new PlayerController { gameObject = player });
        return true;
    }
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;

    public GameObject playerPrefab;

    /// <summary>Starts the server afresh, spawns the scene's network objects, then joins as its first client.</summary>
    public void StartHost()
    {
        NetworkServer.active = true;
        NetworkServer.connections.Clear();
        foreach (GameObject g in Engine.objects.Where(g => !g.activeSelf && g.GetComponent<NetworkBehaviour>() != null).ToList())
        {
            g.SetActive(true);
        }
        StartClient();
    }

    /// <summary>One more client joins; once it has the scene, its connection is handed to OnClientSceneChanged.</summary>
    public void StartClient()
    {
        singleton = this;
        var conn = new NetworkConnection { local = true };
        NetworkServer.connections.Add(conn);
        OnClientSceneChanged(conn);
    }

    public virtual void OnClientSceneChanged(NetworkConnection conn) { }

    public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId, NetworkReader extraMessageReader) { }
}

public static class ClientScene
{
    public static bool Ready(NetworkConnection conn)
    {
        conn.isReady = true;
        return true;
    }

    /// <summary>Sends the message's bytes to the server, which adds the connection's player.</summary>
    public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId, MessageBase extraMessage)
    {
        var writer = new NetworkWriter();
        extraMessage.Serialize(writer);
        NetworkManager.singleton.OnServerAddPlayer(readyConn, playerControllerId, new NetworkReader(writer.ToArray()));
        return true;
    }
}

public abstract class MessageBase
{
    public virtual void Serialize(NetworkWriter writer) { }
    public virtual void Deserialize(NetworkReader reader) { }
}

/// <summary>Packed numbers take seven bits a byte, the high bit telling that another byte follows.</summary>
public class NetworkWriter
{
    private readonly List<byte> bytes = new();

    public void WritePackedUInt32(uint value)
    {
        for (; value >= 0x80; value >>= 7) bytes.Add((byte)(value | 0x80));
        bytes.Add((byte)value);
    }

    public byte[] ToArray() => bytes.ToArray();
}

public class NetworkReader
{
    private readonly byte[] bytes;
    private int position;

    public NetworkReader(byte[] buffer) => bytes = buffer;

    public uint ReadPackedUInt32()
    {
        uint value = 0;
        for (int shift = 0; ; shift += 7)
        {
            byte b = bytes[position++];
            value |= (uint)(b & 0x7f) << shift;
            if (b < 0x80) return value;
        }
    }

    public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
    {
        var message = new TMsg();
        message.Deserialize(this);
        return message;
    }
}
