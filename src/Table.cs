/*
 * Sets up a two-player round over Photon. On start it waits until the room has two players. Then
 * only the master client deals hands for the fixed ids "M" and "D", serializes them to bytes and
 * passes them to GameManager. The HandsGenerated RPC rebuilds playersHand from such a byte array
 * and logs it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Table : PhotonCore
{
    internal Player iam;
    internal List<Player> players = new List<Player>();
    internal int gameStartThreshold = 10;

    public Dictionary<string, List<int>> playersHand = new Dictionary<string, List<int>>();
    #region UNITY_API

    private void Awake()
    {
       

    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(WaitForGameStart());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            // PhotonTargets.All runs the Bet RPC on every client in the room, this one included.
            photonView.RPC("Bet", PhotonTargets.All);
        }
    }

    void StartGame()
    {
        List<string> players = new List<string>();

        players.Add("M");
        players.Add("D");

        playersHand = CardGenerator.instance.GetHands(players);

        // Converted to bytes so the hands can travel as an RPC argument.
        byte[] playersHandsByteArray = NetworkDataSerializer.DictSerializer(playersHand);

        Singleton<GameManager>.Instance.CallHandsGenerated(playersHandsByteArray);

    }

    [RPC]
    void HandsGenerated(byte[] playersHand)
    {
        this.playersHand = NetworkDataSerializer.DictDeserializer(playersHand);

        Utility.DebugPlayersHand(this.playersHand);
    }
    #endregion UNITY_API

    #region PHOTN_LISTENERS_METHODS

    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        base.OnPhotonInstantiate(info);
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        base.OnPhotonPlayerConnected(newPlayer);
        Debug.Log(newPlayer);
    }
    #endregion PHOTN_LISTENERS_METHODS

   #region IENUMERATORS_METHODS

    IEnumerator WaitForGameStart()
    {

        // When not connected, the wait is skipped and only the master-client check decides whether
        // to deal.
        if (PhotonNetwork.connected)
        {
            // Polls once per frame until a second player joins.
            while (PhotonNetwork.room.playerCount < 2)
            {
                Debug.Log("Waiting");
                yield return 0;
            }
        }

        if (PhotonNetwork.isMasterClient)
        {
            StartGame();
        }
    }

   #endregion IENUMERATORS_METHODS
}
