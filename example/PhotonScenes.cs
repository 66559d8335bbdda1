// The start's scenes of the Photon prototype: 0 name entry, 1 rooms, 2 the game, wired as the editor scenes would hold them (art is blank).
using UnityEngine;

/// <summary>
/// Registers three scenes, name, rooms and game, each built in code with MainScene's helpers. The
/// rooms scene wires a NetworkManager with hidden panels, a single room entry for the first entry
/// of NetworkManager.rooms, and two OnClickLoadSomething buttons: one loads the name scene and one
/// opens a web address. The game scene builds Table and Player templates, which Prefab also stores
/// in PhotonNetwork.PrefabPool under their object names. It also creates scene objects whose
/// PhotonViews get the fixed IDs 1, 2 and 3.
/// </summary>
public static class PhotonScenes
{
    public static void Register()
    {
        Engine.RegisterScene("name", Name);
        Engine.RegisterScene("rooms", Rooms);
        Engine.RegisterScene("game", Game);
    }

    static void Name()
    {
        MainScene.Add<PlayerName>("PlayerName");
        MainScene.Add<TestDontDestroyOnLoad>("Persistent");
    }

    static void Rooms()
    {
        NetworkManager manager = MainScene.Add<NetworkManager>("NetworkManager");
        manager.enableLog = true;
        manager.connectionPanel = MainScene.Go("connectionPanel", manager.transform, false);
        manager.lodingPanel = MainScene.Go("lodingPanel", manager.transform, false);
        MainScene.Add<UILabel>("lodingLabel", manager.lodingPanel.transform).text = "Loading...";
        manager.waitPanel = MainScene.Go("waitPanel", manager.transform, false);
        MainScene.Add<UILabel>("waitLabel", manager.waitPanel.transform).text = "Waiting for players";
        RoomList list = MainScene.Add<RoomList>("roomList", manager.connectionPanel.transform);
        // Only the first room type gets an entry, and its label shows that same string.
        list.roomType = NetworkManager.rooms[0];
        list.roomNameLabel = MainScene.Add<UILabel>("roomNameLabel", list);
        list.roomNameLabel.text = list.roomType;
        list.roomConnectButton = MainScene.Add<UIButton>("roomConnectButton", list);
        OnClickLoadSomething back = MainScene.Add<OnClickLoadSomething>("backButton", manager.connectionPanel.transform);
        back.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Scene;
        back.ResourceToLoad = "name";
        OnClickLoadSomething site = MainScene.Add<OnClickLoadSomething>("siteButton", manager.connectionPanel.transform);
        site.ResourceTypeToLoad = OnClickLoadSomething.ResourceTypeOption.Web;
        site.ResourceToLoad = "https://example.com/";
    }

    static void Game()
    {
        GameObject table = MainScene.Go("Table");
        table.tag = "Table";
        // PhotonView is added before Table, so it is already on the object when Table is added.
        table.AddComponent<PhotonView>();
        table.AddComponent<Table>();
        Prefab(table);

        GameObject player = MainScene.Go("Player");
        PhotonView playerView = player.AddComponent<PhotonView>();
        player.AddComponent<Rigidbody>();
        // The player's PhotonView is set to observe its NetworkPlayer component.
        playerView.observed = player.AddComponent<NetworkPlayer>();
        player.AddComponent<MoveByKeys>();
        Prefab(player);

        GameObject ball = MainScene.Go("Ball");
        ball.AddComponent<OnClickDestroy>();
        // The ball is made a prefab but not put in the pool; the allocator holds a direct
        // reference to it instead.
        Engine.MakePrefab(ball);

        GameManager manager = MainScene.Add<GameManager>("GameManager");
        manager.tablePrefab = table;
        MainScene.Add<CardGenerator>("CardGenerator");
        MainScene.Add<GamePlay>("GamePlay").gameObject.AddComponent<PhotonView>().viewID = 1;
        ManualPhotonViewAllocator allocator = MainScene.Add<ManualPhotonViewAllocator>("Allocator");
        // GetComponent needs a PhotonView to already be on the object once
        // ManualPhotonViewAllocator is added; the Crate below depends on the same thing for
        // OnClickDestroy.
        allocator.GetComponent<PhotonView>().viewID = 2;
        allocator.Prefab = ball;
        MainScene.Add<OnClickDestroy>("Crate").GetComponent<PhotonView>().viewID = 3;
        GameObject camera = MainScene.Go("Main Camera");
        camera.AddComponent<PointedAtGameObjectInfo>();
        camera.AddComponent<ServerTime>();
    }

    static void Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        // The pool key is the object's name, so the entries are "Table" and "Player", the names
        // given to Go.
        PhotonNetwork.PrefabPool[go.name] = go;
    }
}
