/*
 * Holds one lazily created Socket.IO connection and routes messages over it. Start builds the
 * manager with auto-connect off and lets OnStartListening attach handlers. It then registers one
 * handler per server message type found by reflection and opens the socket. Send encodes an
 * outgoing message with DictionaryUtils and emits it. OnStartListening must be assigned before
 * Start, which calls it unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BestHTTP.SocketIO;
using BestHTTP.SocketIO.JsonEncoders;
using BestHTTP.SocketIO.Transports;
using BestHTTP.SocketIO.Events;
using UnityEngine;
using Squadron1943.Network;

namespace LanleFen
{
	public class NetManager
	{
		static NetManager _instance = null;

		SocketManager manager;

		public Action<SocketManager> OnStartListening;

		public NetManager ()
		{
		}

		public static NetManager Instance{
			get{
				if (_instance == null) {
					_instance = new NetManager ();
				}

				return _instance;
			}
		}

		public static void Destroy() {
			if (_instance != null) {
				_instance.manager.Close ();
				_instance = null;
			}
		}

		public void Start(string uri) {
			SocketOptions options = new SocketOptions ();
			// Auto-connect is off so that every handler is attached before Open runs.
			options.AutoConnect = false;
			options.ConnectWith = TransportTypes.WebSocket;
			options.AdditionalQueryParams = new PlatformSupport.Collections.ObjectModel.ObservableDictionary<string, string>();

			manager = new SocketManager (new Uri(uri), options);
			manager.Encoder = new LitJsonEncoder ();

			OnStartListening (manager);

			LoadEvents ();

			manager.Open ();
		}

		public void LoadEvents() {
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies ();

			foreach (Assembly assembly in assemblies) {
				Type[] types = assembly.GetTypes ();
				foreach (Type type in types) {
					if (type.IsSubclassOf (typeof(SCMessage))) {
						// One instance per message type is created here and reused for every
						// packet of its event, so Decode overwrites it in place before OnData
						// runs.
						SCMessage message = (SCMessage)Activator.CreateInstance (type);
						manager.Socket.On(message.GetEvent(), delegate(Socket socket, Packet packet, object[] args) {
							Dictionary<string, object> data = (Dictionary<string, object>)args[0];
							DictionaryUtils.Decode(message, data);

                            Debug.Log("<color=#cc3333>" + message.GetType() + "</color>");

							message.OnData();
						});
					}
				}
			}
		}

		public void Send(string eventConst, CSMessage message) {
			Debug.Log("<color=#0092cc>" + message.GetType() + "</color>");

			manager.Socket.Emit (eventConst, new object[] { DictionaryUtils.encode(message) });
		}

		public bool IsOnline() {
			return manager.GetSocket ().IsOpen;
		}
	}
}
