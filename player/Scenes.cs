// The scenes, built in code as the editor's scene files would hold them: Loading, then Game with the
// UI canvas, the "Scripts" object and each part of the game (see the *Scene files beside this one).
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Game", Game);
    }

    static void Loading()
    {
        Transform canvas = Build.Go("Canvas", null, true).transform;
        LoadSceneNextSence load = Build.Go("Loading", canvas, true).AddComponent<LoadSceneNextSence>();
        load.progress = Build.Text(load.transform, "progress");
        load.slider = Build.Add<Slider>(load.transform, "slider");
        load.Image = Build.Add<Image>(load.transform, "Image").gameObject;
        load.nextSceneName = "Game";
    }

    static void Game()
    {
        Transform canvas = Build.Go("Canvas", null, true).transform;
        Transform panel = Build.Go("Panel", canvas, true).transform;
        GameObject scripts = Build.Go("Scripts");
        MenuScene.Build(scripts, panel);
        ShopScene.Build(scripts, panel);
        PanelsScene.Build(scripts, panel);
        CarRaceScene.Build(scripts, panel);
        SlideScene.Build(scripts, canvas);
        OtherScene.Build(scripts, canvas);
    }
}
