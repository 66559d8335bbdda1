using UnityEngine;

/// <summary>
/// Moves the local player from input and smooths remote copies toward the last pose they received.
/// </summary>
public class NetworkPlayer : Photon.MonoBehaviour
{
    private Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
    private Quaternion correctPlayerRot = Quaternion.identity; // We lerp towards this

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {
        if (!photonView.isMine)
        {          
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!photonView.isMine)
        {
            // Covers a fixed fraction of the remaining gap each frame. At 60 fps that is about
            // 5/60 ≈ 0.083 of it.
            transform.position = Vector3.Lerp(transform.position, this.correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, this.correctPlayerRot, Time.deltaTime * 5);
        }
        else
        {
            Vector3 dir = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
            const float speed = 5.0f;
            // 5 units per second at full axis input.
            transform.Translate(speed * dir * Time.deltaTime);
        }
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(transform.position);
            // The read order below must match this write order: position, rotation, velocity. A
            // Rigidbody is required.
            stream.SendNext(transform.rotation);
            stream.SendNext(rigidbody.velocity);
        }
        else
        {
            // Network player, receive data
            this.correctPlayerPos = (Vector3)stream.ReceiveNext();
            this.correctPlayerRot = (Quaternion)stream.ReceiveNext();
            rigidbody.velocity = (Vector3)stream.ReceiveNext();
        }
    }
}
