using UnityEngine;

/// <summary>
/// One template row of the chat window. Choosing it adds its text to the message; deleting it
/// removes the template and rebuilds the list.
/// </summary>
public class ChatItem : MonoBehaviour
{
    public int templateID;
    public tk2dTextMesh templateText;
    public GameObject deleteButton;

    public void OnTemplate()
    {
        Singleton<UIManager1>.Instance.chatView.OnTemplateText(templateText.text);
    }

    public void OnDelete()
    {
        DataManager.instance.DeleteTemplate(templateID);
        Singleton<UIManager1>.Instance.chatView.SetTemplates();
    }
}
