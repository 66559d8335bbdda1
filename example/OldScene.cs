// The start's scene "old": the older table screen (UIManager and the Temp views), wired as the editor scene would hold it.
using UnityEngine;

public static class OldScene
{
    public static void Register()
    {
        Engine.RegisterScene("old", Build);
    }

    static void Build()
    {
        GameManager gameManager = MainScene.Add<GameManager>("GameManager");
        gameManager.isNewUIManager = false;
        gameManager.pictureSprites = MainScene.Art("Person", 10);
        MainScene.Add<appwarp>("appwarp");
        MainScene.Add<NetworkMessageManager>("NetworkMessageManager");
        TableInfo tableInfo = MainScene.Add<TableInfo>("TableInfo");

        UIManager ui = MainScene.Add<UIManager>("UIManager");
        ui.mainView = MainScene.Add<TempMainView>("mainView", ui);
        ui.mainView.heading = "Enter your name";
        ui.connectingView = MainScene.Add<ConnectingView>("connectingView", ui, false);
        ui.roomView = MainScene.Add<RoomView>("roomView", ui, false);
        MainScene.Add<tk2dTextMesh>("title", ui.connectingView).text = "Connecting...";
        MainScene.Add<tk2dTextMesh>("title", ui.roomView).text = "Join a table";

        // The table: five seats (the room's maximum), each with its "Name" label and its "BasicButton"
        // to sit there; the move panel shows with the table, so the first player can move.
        TempGameView game = ui.gameview = MainScene.Add<TempGameView>("gameview", ui, false);
        ui.controlView = MainScene.Add<TempControlView>("controlView", game);
        string[] sit = { "OnOne", "OnTwo", "OnThree", "OnFour", "OnFive" };
        game.playersList = new Transform[sit.Length];
        for (int i = 0; i < sit.Length; i++)
        {
            game.playersList[i] = MainScene.Go("seat" + (i + 1), game).transform;
            game.playersList[i].localPosition = new Vector3(4 * (i - 2), i % 2 == 0 ? -2 : 2, 0);
            MainScene.Add<tk2dTextMesh>("Name", game.playersList[i]);
            tk2dUIItem button = MainScene.Add<tk2dUIItem>("BasicButton", game.playersList[i]);
            button.sendMessageTarget = game.gameObject;
            button.SendMessageOnClickMethodName = sit[i];
        }
        game.timerProgressBar = MainScene.Add<EnergyBar>("timerProgressBar", game, false);
        SpriteRenderer glow = MainScene.Add<SpriteRenderer>("glowTransform", game, false);
        glow.sprite = new Sprite { name = "Glow" };
        game.glowTransform = glow.transform;

        foreach (GameObject root in new GameObject[] { gameManager.gameObject, tableInfo.gameObject, ui.gameObject })
        {
            Autofill.Fill(root);
        }
    }
}
