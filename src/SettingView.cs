/*
 * Settings screen: sound toggle and logout, closed by the Escape key.
 */
using UnityEngine;

public class SettingView : BaseView
{
    public tk2dUIToggleButton toggleButton;
    void OnEnable()
    {
        // Re-synced on each enable so the toggle matches the stored sound setting.
        toggleButton.IsOn = GameSettings.Instance.IsSoundOn;
    }
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
        }
    }
    #region UGUI Methods
    /// <summary>
    /// After logout, the main view is hidden and the initial view is shown.
    /// </summary>
    public void OnLogout()
    {
        FacebookManager.Instance.Logout();
        HideView();
        UIManager1.Instance.mainView.HideView();
        UIManager1.Instance.initialView.ShowView(); 
    }
    public void OnSoundToggle()
    {
        GameSettings.Instance.IsSoundOn = toggleButton.IsOn;
    }
    #endregion UGUI Methods
}
