/*
 * Shows an immediate-mode GUI asking for a name of up to 25 characters; pressing Start Game with a
 * non-empty name stores it in NetworkManager.playerName and loads scene index 1.
 */
using App42Helper;
using Core;
using UnityEngine;

public class PlayerName : MonoBehaviour {

	#region Private Vars

	private string playerName = string.Empty;

	#endregion

	#region Unity Methods

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	void OnGUI()
	{
		GUI.Label(new Rect(200, 100, 200, 50), "Enter Your Name");

		playerName = GUI.TextField(new Rect(200, 200, 200, 50), playerName, 25);

		if(GUI.Button(new Rect(200, 300, 200, 50), "Start Game") && playerName != string.Empty)
		{
			NetworkManager.playerName = playerName;
			Application.LoadLevel (1);
		}
	}
	#endregion
}
