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
        ui.controlView = MainScene.Add<TempControlView>("controlView", ui, false);

        // Five seats (the room's maximum), each with its "Name" label and its "BasicButton" to sit.
        TempGameView game = ui.gameview = MainScene.Add<TempGameView>("gameview", ui, false);
        game.playersList = new Transform[5];
        for (int i = 0; i < game.playersList.Length; i++)
        {
            game.playersList[i] = MainScene.Go("seat" + (i + 1), game).transform;
            game.playersList[i].localPosition = new Vector3(4 * (i - 2), i % 2 == 0 ? -2 : 2, 0);
            MainScene.Add<tk2dTextMesh>("Name", game.playersList[i]);
            MainScene.Add<tk2dUIItem>("BasicButton", game.playersList[i]);
        }
        game.timerProgressBar = MainScene.Add<EnergyBar>("timerProgressBar", game, false);
        game.glowTransform = MainScene.Go("glowTransform", game, false).transform;

        foreach (GameObject root in new GameObject[] { gameManager.gameObject, tableInfo.gameObject, ui.gameObject })
        {
            Autofill.Fill(root);
        }
    }
}
