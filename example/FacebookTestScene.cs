// The start's scene "fbtest": the Facebook test screen over the main scene's objects (FacebookManager hands its sign-in on to UIManager1).
using UnityEngine;

/// <summary>
/// Registers a scene that first builds the whole main scene and then stacks a FacebookTest object
/// over it. That object is wired to the FacebookManager from the main scene, gets a login panel
/// whose button sends LoginToFacebook back to it, two hidden friends panels, and a list-item
/// prefab.
/// </summary>
public static class FacebookTestScene
{
    public static void Register()
    {
        Engine.RegisterScene("fbtest", Build);
    }

    static void Build()
    {
        MainScene.Build();
        FacebookTest test = MainScene.Add<FacebookTest>("FacebookTest");
        // The lookup has to come after MainScene.Build, because the FacebookManager object only
        // exists once that scene has been built.
        test.fbManager = Engine.Find("FacebookManager").GetComponent<FacebookManager>();
        test.loginPanel = MainScene.Go("loginPanel", test).transform;
        tk2dUIItem login = MainScene.Add<tk2dUIItem>("loginButton", test.loginPanel);
        login.sendMessageTarget = test.gameObject;
        login.SendMessageOnClickMethodName = "LoginToFacebook";
        MainScene.Add<tk2dTextMesh>("Text", login).text = "Login with Facebook";
        test.friendsWaitingPanel = MainScene.Go("friendsWaitingPanel", test, false).transform;
        MainScene.Add<tk2dTextMesh>("Text", test.friendsWaitingPanel);
        test.friendsListPanel = MainScene.Go("friendsListPanel", test, false).transform;
        test.friendsScrollableArea = MainScene.Add<tk2dUIScrollableArea>("friendsScrollableArea", test.friendsListPanel);
        test.friendsScrollableArea.ContentLayoutContainer = MainScene.Add<tk2dUILayout>("content", test.friendsScrollableArea);
        // The item is built at the scene root rather than inside the list. It becomes a prefab
        // only after its Name label is added, so the label is part of what MakePrefab receives.
        test.prefabItem = MainScene.Add<tk2dUILayout>("item");
        MainScene.Add<tk2dTextMesh>("Name", test.prefabItem);
        Engine.MakePrefab(test.prefabItem.gameObject);
    }
}
