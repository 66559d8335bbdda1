// Stand-in for PUN's InputToEvent utility script: records the object a click went to. Not the real Photon.
using UnityEngine;

public class InputToEvent : MonoBehaviour
{
    public static GameObject goPointedAt;
    public static Vector3 inputHitPos;
    internal static GameObject clicked;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && clicked != null)
        {
            goPointedAt = clicked;
            inputHitPos = clicked.transform.position;
        }
    }
}
