/*
 * Handles the entry screen's buttons: Facebook login, hiding this screen to show guest
 * registration or help through the shared UIManager1 singleton, and quitting when Escape is
 * pressed.
 */
using UnityEngine;

public class InitialView : BaseView
{

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Update()
    {
        // Checked every frame, so one Escape press quits at once with no confirmation.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }


    public void OnLoginWithFB()
    {
        Singleton<FacebookManager>.Instance.Login();
    }

    public void OnPlayAsGuest()
    {
        HideView();
        Singleton<UIManager1>.Instance.guestRegistrationView.ShowView();
    }

    public void OnRulesOrLegel()
    {
        Debug.Log("On Rules Or Legel ");
    }

    public void OnHowToPlay()
    {
        Singleton<UIManager1>.Instance.initialView.HideView();
        Singleton<UIManager1>.Instance.helpView.ShowView();
    }
}
