// Stand-in for Photon Unity Networking (PUN classic): PhotonView, a networked object's id and RPC sender. Not the real Photon.
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;
    public int instantiationId = -1;
    public int prefix;
    public Component observed;
    public object[] instantiationData;
    [SerializeField] private int id;

    public int viewID
    {
        get { return id; }
        set
        {
            id = value;
            ownerId = value / 1000;
        }
    }

    public bool isSceneView
    {
        get { return ownerId == 0; }
    }

    public PhotonPlayer owner
    {
        get { return isSceneView ? PhotonNetwork.masterClient : PhotonNetwork.FindPlayer(ownerId); }
    }

    public bool isMine
    {
        get { return owner != null && owner == PhotonNetwork.player; }
    }

    // The host's click sends OnClick to the clicked object; InputToEvent takes it as the pointed-at object.
    void OnClick()
    {
        InputToEvent.clicked = gameObject;
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.RPC(this, methodName, target, parameters);
    }
}
