using UnityEngine;

/// <summary>
/// Can be attached to something in your scene (e.g. the Main Camera) and
/// displays the name of any GameObject that's PhotonView is currently under the mouse.
/// This implementation relies on the InputToEvent component of PUN examples.
/// </summary>
[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView view = InputToEvent.goPointedAt.GetPhotonView();
            if (view != null)
            {
                // GUI y runs top-down while mouse y runs bottom-up: with height 600 and mouse y
                // 100, the label top is 485. Scene views say "scene" before ownership is checked.
                GUI.Label(new Rect(Input.mousePosition.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), string.Format("ViewID {0} InstID {1} Lvl {2} {3}", view.viewID, view.instantiationId, view.prefix, view.isSceneView ? "scene" : view.isMine ? "mine" : "remote"));
            }
        }
    }
}
