/*
 * Runs a chat panel. On enable it rebuilds the scrollable list of template buttons from
 * DataManager and creates a bubble for each stored chat entry; on disable it destroys those
 * bubbles. A chosen template's text is appended to the input line. OnPublicChat wraps the local
 * player's id and the input text in a ChatData, serializes it to JSON, sends it through appwarp's
 * SendChat and hides the panel. AddChat keeps the stored history to the last six entries, which
 * DisplayChatHistory lays out slot by slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatViewControler : BaseView
{
    public tk2dUIScrollableArea scoralableArea;
    public tk2dTextMesh inputText;
    public tk2dTextMesh emptyInputText;
    public GameObject item;
    public Transform content;
    public AddNewTemplateView templateView;
    public List<GameObject> generatedItems = new List<GameObject>();
    /// <summary>
    /// Oldest entry first; AddChat never lets this grow past six entries.
    /// </summary>
    public List<ChatHistory> chatHistory = new List<ChatHistory>();
    public GameObject myHistory;
    public GameObject otherHistory;
    public Transform[] chatPositions;
    /// <summary>
    /// Bubbles created by DisplayChatHistory; DeleteHistoryNode destroys them and empties this list
    /// on disable.
    /// </summary>
    private List<GameObject> objs = new List<GameObject>();


    void OnEnable()
    {
        inputText.text = string.Empty;        
        SetTemplates();
        DisplayChatHistory();
    }

    void OnDisable()
    {
        DeleteHistoryNode();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
        }
    }



    #region UI methods
    public void OnNewTemplate()
    {
        templateView.ShowView();
    }

    public void OnTemplateText(string templateText)
    {
        emptyInputText.gameObject.SetActive(false);
        inputText.gameObject.SetActive(true);
        // Appends rather than replaces, so picking two templates joins their texts with no
        // separator between them.
        inputText.text += string.Empty + templateText;
    }

    public void OnPublicChat()
    {
        ChatData chatData = new ChatData(GameMessageState.ChatData, false, Singleton<GameManager>.Instance.iam.id, inputText.text.ToString());
        string chatdataInJson = Newtonsoft.Json.JsonConvert.SerializeObject(chatData);
        appwarp.GetInstance().SendChat(chatdataInJson);
        HideView();
    }


    #endregion

    public void AddChat(string state, string message)
    {
        // When the history is full, the oldest entry is dropped before the new one is added. With
        // six entries, entry 0 goes and the new one lands at the end, so the count stays at six.
        if (chatHistory.Count.Equals(6))
        {
            chatHistory.RemoveAt(0);
        }
        this.chatHistory.Add(new ChatHistory(state, message));
    }

    public void FlushChatHistory()
    {
        chatHistory.Clear();
    }


    public void DisplayChatHistory()
    {
        int poisitionIndex = 0;
        // The loop variable shadows the chatHistory field, so inside the loop the name means the
        // current entry.
        foreach (ChatHistory chatHistory in chatHistory)
        {
            // Entries whose state is "me" use the myHistory prefab at the slot's position. Every
            // other state uses otherHistory, moved 6.1 units to the left.
            if (chatHistory.state.Equals("me"))
            {
                GameObject obj = (GameObject)Instantiate(myHistory, chatPositions[poisitionIndex].position, Quaternion.identity);
                objs.Add(obj);
                tk2dTextMesh text = obj.transform.Find("Message").GetComponent<tk2dTextMesh>();
                text.text = chatHistory.message;
            }
            else
            {
                GameObject obj = (GameObject)Instantiate(otherHistory, (chatPositions[poisitionIndex].position - Vector3.right * 6.1f), Quaternion.identity);
                objs.Add(obj);
                tk2dTextMesh text = obj.transform.Find("Message").GetComponent<tk2dTextMesh>();
                text.text = chatHistory.message;
            }
            // Entry i always uses chatPositions[i], so chatPositions needs at least as many slots
            // as there are history entries.
            poisitionIndex++;
        }
    }

    public void DeleteHistoryNode()
    {
        foreach (GameObject obj in objs)
        {
            Destroy(obj);
        }
        objs.Clear();
    }


    public void SetTemplates()
    {
        foreach (GameObject obj in generatedItems)
        {
            Destroy(obj);
        }
        generatedItems.Clear();
        List<int> templateIDs = new List<int>();
        List<string> templatesList = DataManager.instance.GetAllTemplates(ref templateIDs);
        // Scroll length is 1.5 per template while items are spaced 1.25 apart. For 8 templates
        // that gives a length of 12, with the last item at y = -8.75.
        scoralableArea.ContentLength = templatesList.Count * 1.5f;
        Vector3 position =Vector3.zero;

        for (int i = 0; i < templatesList.Count; i++)
        {
            GameObject itemObj = (GameObject)Instantiate(item, Vector3.zero, Quaternion.identity);
            itemObj.transform.parent = content;
            itemObj.transform.localPosition = position;
            position.y -= 1.25f;
            // The first seven templates always have their delete button hidden; only items from
            // index 7 on keep it.
            if (i < 7)
            {
                itemObj.GetComponent<ChatItem>().deleteButton.SetActive(false);
            }
            // templateIDs is filled through the ref argument and read at the same index as the
            // text list.
            itemObj.GetComponent<ChatItem>().templateID = templateIDs[i];
            itemObj.GetComponent<ChatItem>().templateText.text = string.Empty + templatesList[i];
            itemObj.SetActive(true);
            generatedItems.Add(itemObj);
        }
    }

}
