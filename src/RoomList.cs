/*
 * A room row that raises the static onRoomConnectButtonClick event with its roomType when its
 * button is clicked. Listeners such as NetworkManager subscribe to this event rather than to the
 * button.
 */
using UnityEngine;

public class RoomList : MonoBehaviour
{
    public delegate void OnRoomConnectButtonClick(string roomType);   
    public static event OnRoomConnectButtonClick onRoomConnectButtonClick;


    /// <summary>
    /// The room name label.
    /// </summary>
    public UILabel roomNameLabel;

    /// <summary>
    /// The room connect button.
    /// </summary>
    public UIButton roomConnectButton;

    public string roomType;

    void OnEnable()
    {
        // The NGUI click handler is attached only while the row is enabled, paired with its
        // removal in OnDisable.
        UIEventListener.Get(roomConnectButton.gameObject).onClick += OnRoomListButtonClick;
    }
    
    void OnDisable()
    {
        UIEventListener.Get(roomConnectButton.gameObject).onClick -= OnRoomListButtonClick;
    }
    
    void OnRoomListButtonClick(GameObject cachedGameObject)
    {
        // The event is null when nothing has subscribed.
        if(onRoomConnectButtonClick != null)
        {
           onRoomConnectButtonClick.Invoke(roomType);
        }
    }
}
