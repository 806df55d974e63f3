/*
 * Unity component that survives scene loads and starts the network connection. Start installs
 * connection-event handlers through NetManager.OnStartListening, then calls NetManager.Start,
 * which invokes that callback. On each connect it puts the socket id and client version into the
 * query parameters, then either asks for a new token or validates the stored one.
 */
using LanleFen;
using Squadron1943.Network;
using UnityEngine;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.Transports;
using BestHTTP.SocketIO.Events;

public class LanleFenMain : MonoBehaviour
{
	public const string DEFAULT_URI = "http://203.0.113.10:9943/1943/";

	public string uri = DEFAULT_URI;

	private SocketManager manager;

    public const string VERSION = "1";

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Use this for initialization
	void Start () {
		// Assigned first because NetManager.Start invokes this callback before opening the socket.
		NetManager.Instance.OnStartListening = delegate(SocketManager manager) {
			this.manager = manager;
			manager.Socket.On(SocketIOEventTypes.Connect, OnServerConnect);
			manager.Socket.On(SocketIOEventTypes.Disconnect, OnServerDisconnect);
			manager.Socket.On(SocketIOEventTypes.Error, OnError);
			manager.Socket.On("reconnect", OnReconnect);
			manager.Socket.On("reconnecting", OnReconnecting);
			manager.Socket.On("reconnect_attempt", OnReconnectAttempt);
			manager.Socket.On("reconnect_failed", OnReconnectFailed);
		};

		NetManager.Instance.Start(uri);
	}

	void OnServerConnect(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log ("Connected");

        string session = socket.Id;

		// Remove comes before Add so that each connect replaces the earlier session value.
		manager.Options.AdditionalQueryParams.Remove ("session");
		manager.Options.AdditionalQueryParams.Add ("session", session);

        manager.Options.AdditionalQueryParams.Remove("version");
        manager.Options.AdditionalQueryParams.Add("version", VERSION);

        // OnlineCache.Token is empty until SCGetToken stores one. An empty token asks for a new
        // one; any other token is sent back with the stored code for checking.
        if (OnlineCache.Token.Length == 0)
        {
            new CSGetToken().Send();
        }
        else
        {
            new CSValidateToken(OnlineCache.Token, OnlineCache.Code).Send();
        }
	}

	void OnServerDisconnect(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("Disconnected");
	}
	
	void OnError(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("OnError");
	}
	
	void OnReconnect(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("Reconnected");
	}
	
	void OnReconnecting(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("Reconnecting");
	}
	
	void OnReconnectAttempt(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("ReconnectAttempt");
	}
	
	void OnReconnectFailed(Socket socket, Packet packet, params object[] args)
	{
		Debug.Log("ReconnectFailed");
	}
}
