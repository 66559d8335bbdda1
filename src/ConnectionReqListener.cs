/*
 * Handles the multiplayer client's connection callbacks; only a completed connect is acted on,
 * casting its result code to GameNetworkConnectionState and raising it through
 * ConnectionRequestDelegate, while the other callbacks do nothing.
 */
using UnityEngine;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;

public class ConnectionReqListener : ConnectionRequestListener {

	public void onConnectDone(ConnectEvent eventObj)
	{
		Debug.Log("Connection Done");
		GameNetworkConnectionState result = (GameNetworkConnectionState) eventObj.getResult();
		ConnectionRequestDelegate.RaiseOnConnectToNetwork(result);
	}
	
	public void onLog(string message){
	}
	
	public void onDisconnectDone(ConnectEvent eventObj)
	{
	}
	
	public void onInitUDPDone(byte resultCode)
	{
		
	}
	public void onGameStopped(string sender, string roomId){
	}
}
