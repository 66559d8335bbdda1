/*
 * Help screen that, on Escape, hides itself and shows the initial view.
 */
using UnityEngine;

public class HelpView : BaseView
{

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideView();
            Singleton<UIManager1>.Instance.initialView.ShowView();
        }
    }
}
