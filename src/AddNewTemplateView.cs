using UnityEngine;

/// <summary>
/// Panel of the chat window where a new template is typed and saved.
/// </summary>
public class AddNewTemplateView : BaseView
{
    public tk2dUITextInput textInput;

    public void OnAddTemplate()
    {
        if (textInput.Text.Trim().Length > 0)
        {
            DataManager.instance.AddNewTemplate(textInput.Text);
            Singleton<UIManager1>.Instance.chatView.SetTemplates();
        }
        textInput.Text = string.Empty;
        HideView();
    }

    public void OnBack()
    {
        HideView();
    }
}
