using UnityEngine;

/// <summary>Attach to UI Buttons or use in more complex scenarios to load a new scene or web link.</summary>
public class OnClickLoadSomething : MonoBehaviour
{
    /// <summary>What is to load.</summary>
    public enum ResourceTypeOption : byte
    {
        Scene,
        Web,
    }
    public ResourceTypeOption ResourceTypeToLoad;

    /// <summary>Name or URL of a resource.</summary>
    public string ResourceToLoad;

    /// <summary>
    /// Calls Unity's Application.LoadLevel or Application.OpenURL.
    /// </summary>
    public void OnClick()
    {
        // There is no default case, so any other enum value does nothing.
        switch (this.ResourceTypeToLoad)
        {
            case ResourceTypeOption.Scene:
                // ResourceToLoad is read as a scene name here and as a URL for Web.
                Application.LoadLevel(this.ResourceToLoad);
                break;
            case ResourceTypeOption.Web:
                Application.OpenURL(this.ResourceToLoad);
                break;
        }
    }
}
