// Stand-in for Photon Unity Networking (PUN classic): the hidden object that pumps the network every frame. Not the real Photon.
using UnityEngine;

public class PhotonHandler : MonoBehaviour
{
    void Update()
    {
        PhotonNetwork.Update();
    }

    void OnApplicationQuit()
    {
        PhotonNetwork.Quit();
    }
}
