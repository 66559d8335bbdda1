/*
 * Spawns networked players: on Start, only the master client sends AddPlayer as a buffered RPC to
 * all, so every client, later joiners included, instantiates a Player at one of five fixed points.
 */
using UnityEngine;

public class GamePlay : Photon.MonoBehaviour {
	
	private int i;
	
	// Use this for initialization
	void Start () {
	if (PhotonNetwork.isMasterClient) 
		{ 
			photonView.RPC("AddPlayer",PhotonTargets.AllBuffered); 
		} 
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	[RPC]
	void AddPlayer()
	{
		 Vector3[] spawnPoint = new Vector3[5]{new Vector3(0.0f,1.0f,0.0f),new Vector3(2.0f,1.0f,0.0f),new Vector3(3.0f,1.0f,0.0f),new Vector3(2.0f,1.0f,3.0f),new Vector3(3.0f,1.0f,3.0f)};
		 PhotonNetwork.Instantiate("Player", spawnPoint[Random.Range(0,5)],Quaternion.identity, 0);
	
	}
}
