/*
 * One row in the friend request list, showing the sender's name and boot amount. Accepting sets
 * table properties from the boot amount and passes roomId to the friend request view. It then
 * removes the row from that view's list, destroys the row and decrements totalRequest. Denying
 * does only the removal, destroy and decrement steps.
 */
using UnityEngine;

public class RequestItem : MonoBehaviour
{
    #region PUBLIC_VARIABLES
    public tk2dTextMesh nameLabel;
    public tk2dTextMesh bootAmountLabel;
    public tk2dUIItem acceptButton;
    public tk2dUIItem denayItem;
    #endregion PUBLIC_VARIABLES

    #region PRIVATE_VARIABLES
    private string _roomId;
    private string _photoLink;
    #endregion PRIVATE_VARIABLES

    #region GET_SET

    /// <summary>
    /// Reads and writes the label text, hiding the object name inherited from Unity.
    /// </summary>
    public string name
    {
        get { return nameLabel.text; }
        set { nameLabel.text = value; }
    }

    public string bootAmount
    {
        get { return bootAmountLabel.text; }
        set { bootAmountLabel.text = value; }
    }

    public string roomId
    {
        get { return _roomId; }
        set { _roomId = value; }
    }

    public string photoLink
    {
        get { return _photoLink; }
        set { _photoLink = value; }
    }

    #endregion GET_SET

    #region UNITY_API
    // Use this for initialization
    void Start()
    {
        // Handlers fire on press (OnDown) rather than on release.
        acceptButton.OnDown += OnAccept;
        denayItem.OnDown += OnDenay;
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion UNITY_API

    #region HELPER_METHODS

    public void OnAccept()
    {
        // int.Parse throws if the label text is not a plain integer, and then none of the steps
        // below run.
        Singleton<TableInfo>.Instance.SetTablePropertiesOnBootAmount(int.Parse(bootAmount));

        Singleton<UIManager1>.Instance.friendRequestView.OnRequestAccept(roomId);

        for (int i = 0; i < Singleton<UIManager1>.Instance.friendRequestView.listItems.Count; i++)
        {
            if (Singleton<UIManager1>.Instance.friendRequestView.listItems[i].gameObject == this.gameObject)
            {
                Singleton<UIManager1>.Instance.friendRequestView.listItems.RemoveAt(i);
            }
        }

        // Destroy takes effect after the current frame, so the counter update below still runs.
        Destroy(this.gameObject);
        Singleton<UIManager1>.Instance.friendRequestView.totalRequest--;
    }

    public void OnDenay()
    {
        for (int i = 0; i < Singleton<UIManager1>.Instance.friendRequestView.listItems.Count; i++)
        {
            if (Singleton<UIManager1>.Instance.friendRequestView.listItems[i].gameObject == this.gameObject)
            {
                Singleton<UIManager1>.Instance.friendRequestView.listItems.RemoveAt(i);
            }
        }

        Destroy(this.gameObject);
        Singleton<UIManager1>.Instance.friendRequestView.totalRequest--;
    }


    #endregion HELPER_METHODS
}
