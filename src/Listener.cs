/*
 * Implements every callback interface of the multiplayer client in one class and turns the
 * callbacks into the static events of the game's delegate classes, so scripts subscribe to those
 * events instead of the client. Most callbacks first prepend a line to a debug text. Results are
 * either cast from the client's byte code to GameNetworkConnectionState or compared with the
 * client's SUCCESS code to choose between a success event and a fail event. Some callbacks only
 * log, and some forward only when they succeed.
 */
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

namespace AssemblyCSharp
{
	/// <summary>
	/// The one listener of every network callback. It keeps a debug text and turns each callback
	/// into the game's events.
	/// </summary>
	public class Listener : ConnectionRequestListener, LobbyRequestListener, ZoneRequestListener, RoomRequestListener,
		ChatRequestListener, UpdateRequestListener, NotifyListener, TurnBasedRoomListener
	{
		/// <summary>
		/// Holds every logged line, newest first; getDebug returns the whole text.
		/// </summary>
		private string debug = string.Empty;

		public void Log(string message)
		{
			// Prepends the message: Log("a") then Log("b") leaves "b\na\n".
			debug = message + "\n" + debug;
		}

		public string getDebug()
		{
			return debug;
		}

		/// <summary>
		/// A plain cast: 0 becomes SUCCESS (also CONNECTED) and 5 becomes CONNECTION_ERR. A byte
		/// above 7 gives an unnamed enum value instead of an error.
		/// </summary>
		private static GameNetworkConnectionState State(byte result)
		{
			return (GameNetworkConnectionState)result;
		}

		#region ConnectionRequestListener
		public void onConnectDone(ConnectEvent eventObj)
		{
			Log("onConnectDone : " + eventObj.getResult());
			ConnectionRequestDelegate.RaiseOnConnectToNetwork(State(eventObj.getResult()));
		}

		public void onDisconnectDone(ConnectEvent eventObj)
		{
			Log("onDisconnectDone : " + eventObj.getResult());
			ConnectionRequestDelegate.RaiseOnDisconnectToNetwork(State(eventObj.getResult()));
		}

		/// <summary>
		/// UDP setup results are neither logged nor forwarded.
		/// </summary>
		public void onInitUDPDone(byte resultCode)
		{
		}
		#endregion

		#region LobbyRequestListener
		public void onJoinLobbyDone(LobbyEvent eventObj)
		{
			Log("onJoinLobbyDone : " + eventObj.getResult());
			// The lobby info is passed along with the cast result, whatever the result is.
			LobbyRequestDelegate.RaiseOnJoinLobbyDone(State(eventObj.getResult()), eventObj.getInfo());
		}

		public void onSubscribeLobbyDone(LobbyEvent eventObj)
		{
			Log("onSubscribeLobbyDone : " + eventObj.getResult());
		}

		public void onUnSubscribeLobbyDone(LobbyEvent eventObj)
		{
			Log("onUnSubscribeLobbyDone : " + eventObj.getResult());
		}
		#endregion

		#region ZoneRequestListener
		public void onCreateRoomDone(RoomEvent eventObj)
		{
			Log("onCreateRoomDone : " + eventObj.getResult());
			ZoneRequestDelegate.RaiseOnCreateRoomDone(State(eventObj.getResult()), eventObj.getData());
		}

		public void onDeleteRoomDone(RoomEvent eventObj)
		{
			Log("onDeleteRoomDone : " + eventObj.getResult());
		}

		public void onGetOnlineUsersDone(AllUsersEvent eventObj)
		{
			// Forwards the raw event without logging or checking its result, so handlers must
			// check the result themselves.
			ZoneRequestDelegate.RaiseOnGetAllUserDone(eventObj);
		}

		public void onGetLiveUserInfoDone(LiveUserInfoEvent eventObj)
		{
			Log("onGetLiveUserInfoDone : " + eventObj.getResult());
			// Only a success is forwarded; a failed lookup raises no event.
			if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
			{
				ZoneRequestDelegate.RaiseOnGetLiveUserInfoDone(eventObj);
			}
		}

		public void onSetCustomUserDataDone(LiveUserInfoEvent eventObj)
		{
			Log("onSetCustomUserDataDone : " + eventObj.getResult());
			// Both outcomes are forwarded here, but the fail event carries no data.
			if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
			{
				ZoneRequestDelegate.RaiseOnSetCustomUserDataSuccess(eventObj);
			}
			else
			{
				ZoneRequestDelegate.RaiseOnSetCustomUserDataFail();
			}
		}

		public void onGetMatchedRoomsDone(MatchedRoomsEvent eventObj)
		{
			Log("onGetMatchedRoomsDone : " + eventObj.getResult());
			// Forwarded whatever the result; UIManager1 checks for SUCCESS before it reads the
			// rooms.
			ZoneRequestDelegate.RaiseOnGetMatchedRoomsDone(eventObj);
		}
		#endregion

		#region RoomRequestListener
		public void onSubscribeRoomDone(RoomEvent eventObj)
		{
			Log("onSubscribeRoomDone : " + eventObj.getResult());
			// The room data is passed on success and on failure alike.
			if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
			{
				RoomRequestDelegate.RaiseOnSubscrubeRoomSucess(eventObj.getData());
			}
			else
			{
				RoomRequestDelegate.RaiseOnSubscrubeRoomFail(eventObj.getData());
			}
		}

		public void onUnSubscribeRoomDone(RoomEvent eventObj)
		{
			Log("onUnSubscribeRoomDone : " + eventObj.getResult());
			// The whole event is passed so that handlers can check the result; UIManager1 acts
			// only on SUCCESS.
			RoomRequestDelegate.RaiseOnUnSubscribeRoom(eventObj);
		}

		public void onJoinRoomDone(RoomEvent eventObj)
		{
			Log("onJoinRoomDone : " + eventObj.getResult());
			if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
			{
				RoomRequestDelegate.RaiseOnJoinRoomSucess(eventObj.getData());
			}
			else
			{
				RoomRequestDelegate.RaiseOnJoinRoomFail(eventObj.getData());
			}
		}

		public void onLeaveRoomDone(RoomEvent eventObj)
		{
			Log("onLeaveRoomDone : " + eventObj.getResult());
			// As with unsubscribe, the raw event goes out and the handler checks the result.
			RoomRequestDelegate.RaiseOnLeaveRoom(eventObj);
		}

		public void onGetLiveRoomInfoDone(LiveRoomInfoEvent eventObj)
		{
			Log("onGetLiveRoomInfoDone : " + eventObj.getResult());
			if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
			{
				RoomRequestDelegate.RaiseOnGetLiveRoomInfoSuccess(eventObj);
			}
			else
			{
				RoomRequestDelegate.RaiseOnGetLiveRoomInfoFail();
			}
		}

		public void onUpdatePropertyDone(LiveRoomInfoEvent eventObj)
		{
			Log("onUpdatePropertyDone : " + eventObj.getResult());
		}
		#endregion

		#region ChatRequestListener
		public void onSendChatDone(byte result)
		{
			Log("onSendChatDone : " + result);
		}

		public void onSendPrivateChatDone(byte result)
		{
			Log("onSendPrivateChatDone : " + result);
		}
		#endregion

		#region NotifyListener
		public void onUserJoinedRoom(RoomData eventObj, string username)
		{
			Log("onUserJoinedRoom : " + username);
			// Raised for joins in any room the client is told about; UIManager1 ignores joins
			// whose room id is not its current room.
			NotifyDelegate.RaiseOnUserJoinedRoom(eventObj, username);
		}

		public void onUserLeftRoom(RoomData eventObj, string username)
		{
			Log("onUserLeftRoom : " + username);
			NotifyDelegate.RaiseOnUserLeftRoom(eventObj, username);
		}

		public void onChatReceived(ChatEvent eventObj)
		{
			// The log line has the form "sender : message".
			Log(eventObj.getSender() + " : " + eventObj.getMessage());
			NotifyDelegate.RaiseOnChatReceived(eventObj);
		}

		public void onPrivateChatReceived(string sender, string message)
		{
			Log(sender + " : " + message);
			NotifyDelegate.RaiseOnPrivateChatReceived(sender, message);
		}

		public void onMoveCompleted(MoveEvent moveEvent)
		{
			Log("onMoveCompleted : " + moveEvent.getSender());
			NotifyDelegate.RaiseOnMoveCompleted(moveEvent);
		}

		/// <summary>
		/// Room property changes, game start and game stop are only logged; they raise no game
		/// event.
		/// </summary>
		public void onUserChangeRoomProperty(RoomData roomData, string sender, Dictionary<string, object> properties, Dictionary<string, string> lockedPropertiesTable)
		{
			Log("onUserChangeRoomProperty : " + sender);
		}

		public void onGameStarted(string sender, string roomId, string nextTurn)
		{
			Log("onGameStarted : " + sender);
		}

		public void onGameStopped(string sender, string roomId)
		{
			Log("onGameStopped : " + sender);
		}
		#endregion

		#region TurnBasedRoomListener
		/// <summary>
		/// A finished move send is only logged. Moves from others arrive through onMoveCompleted.
		/// </summary>
		public void onSendMoveDone(byte result)
		{
			Log("onSendMoveDone : " + result);
		}
		#endregion
	}
}
