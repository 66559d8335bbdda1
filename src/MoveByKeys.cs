using UnityEngine;

/// <summary>
/// Basic script example of how a PhotonView can be controlled.
/// </summary>
[RequireComponent(typeof(PhotonView))]
public class MoveByKeys : Photon.MonoBehaviour
{
    public float speed = 10;

    /// <summary>
    /// Takes keyboard input to control the object just for testing.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            // Scaled by frame time, so speed is units per second: 10 at a 0.02 s frame moves 0.2
            // units.
            this.transform.position += speed * Vector3.left * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.D))
        {
            this.transform.position += speed * Vector3.right * Time.deltaTime;
        }

        // Keys add independently, so A and D cancel, and W with A moves diagonally at about 14.1
        // units per second.
        if (Input.GetKey(KeyCode.W))
        {
            this.transform.position += speed * Vector3.forward * Time.deltaTime;
        }

        if (Input.GetKey(KeyCode.S))
        {
            this.transform.position += speed * Vector3.back * Time.deltaTime;
        }
    }

    // component on prefabs should check for photonView.isMine if they only execute local actions
    // alternatively (like here), the component can be disabled.
    void Start()
    {
        // disable this component on remote instantiated prefabs
        this.enabled = this.photonView.isMine;
    }
}
