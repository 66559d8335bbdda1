using UnityEngine;

/// <summary>
/// Destroys the GameObject this is attached to on click (mouse down).
/// Useful to remove some cubes or clean up in an example.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class OnClickDestroy : Photon.MonoBehaviour
{
    public bool DestroyByRpc = false;

    /// <summary>
    /// Sends an RPC that triggers DestroyRpc on all clients in the same Room.
    /// </summary>
    void OnClick()
    {
        // Without the flag, removal goes through PhotonNetwork.Destroy and the viewID is left as
        // it is.
        if (!this.DestroyByRpc)
        {
            PhotonNetwork.Destroy(this.gameObject);
        }
        else
        {
            // Buffered, so clients joining later also remove the object.
            this.photonView.RPC("DestroyRpc", PhotonTargets.AllBuffered);
        }
    }

    [RPC]
    public void DestroyRpc()
    {
        Destroy(this.gameObject);
        // Returns the viewID to the pool, pairing with a manual AllocateViewID.
        PhotonNetwork.UnAllocateViewID(this.photonView.viewID);
    }
}
