using UnityEngine;

/// <summary>
/// Use this script as sample to create your own, non-automatic instantiates.
/// The example below does not create a GameObject but a networked Ball.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class ManualPhotonViewAllocator : MonoBehaviour
{
    public GameObject Prefab;
    public void AllocateManualPhotonView()
    {
        PhotonView photonView = this.gameObject.GetPhotonView();
        if (photonView == null)
        {
            Debug.LogError("Can't do manual instantiation without PhotonView component.");
            return;
        }
        // The ID is allocated once by the caller and sent to everyone, so every client gives its
        // copy the same viewID.
        int viewID = PhotonNetwork.AllocateViewID();
        // AllBuffered makes players who join later also create the ball.
        photonView.RPC("InstantiateRpc", PhotonTargets.AllBuffered, viewID);
    }
    [RPC]
    public void InstantiateRpc(int viewID)
    {
        // here we go:
        GameObject ball = (GameObject)Instantiate(Prefab, InputToEvent.inputHitPos + new Vector3(0f, 5f, 0f), Quaternion.identity);
        ball.GetPhotonView().viewID = viewID;
        // The prefab must carry OnClickDestroy, since GetComponent returns null otherwise and the
        // next line throws.
        OnClickDestroy cod = ball.GetComponent<OnClickDestroy>();
        // Makes removal go through DestroyRpc, which also frees the manually allocated viewID.
        cod.DestroyByRpc = true;
    }
}
