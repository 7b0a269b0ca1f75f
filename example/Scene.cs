/*
 * Builds the game's objects in the stub engine: each new GameObject joins Host.objects,
 * AddComponent attaches scripts, and Host.SetField wires serialized references by field name.
 * Objects start active, so MainContainer and Airstrike are turned off only after their components
 * are added; GameObject.Find skips them until something activates them.
 */
using UnityEngine;

// The objects that the game's scene holds, with their scripts and serialized fields, as Unity would load them.
public static class Scene
{
    public static void Build()
    {
        new GameObject("InAppHandler").AddComponent<InAppHandler>();
        new GameObject("Launcher").AddComponent<PlayHavenCustomHandler>();
        GameObject storeScreen = new GameObject("StoreScreen");
        // The x of 20 is what the OpenStore test expects of the camera afterwards.
        storeScreen.transform.position = new Vector3(20, 0, 0);
        // SetField throws if the named field does not exist, since GetField then returns null.
        Host.SetField(new GameObject("tk2dCamera").AddComponent<CameraScript>(), "storeScreen", storeScreen.transform);

        GameObject mainContainer = new GameObject("MainContainer");
        TextMesh containerCurrency = mainContainer.AddComponent<TextMesh>();
        mainContainer.SetActive(false);
        GameObject buyCoinScreen = new GameObject("BuyCoinScreen");
        TextMesh currentCurrency = buyCoinScreen.AddComponent<TextMesh>();
        InAppScreenHandler screen = buyCoinScreen.AddComponent<InAppScreenHandler>();
        screen.currentCurrency = currentCurrency;
        screen.containerCurrency = containerCurrency;
        Host.SetField(screen, "MainContainer", mainContainer);

        GameObject airstrike = new GameObject("Airstrike");
        AirstrikeScript strike = airstrike.AddComponent<AirstrikeScript>();
        airstrike.SetActive(false);
        PauseScript pauseMenu = new GameObject("PauseMenu").AddComponent<PauseScript>();
        Host.SetField(pauseMenu, "airstrike", strike);
        Host.SetField(pauseMenu, "scores", new GameObject("txtScore").AddComponent<TextMesh>());
        Host.SetField(pauseMenu, "level", new GameObject("txtLevel").AddComponent<TextMesh>());
        // These two carry only tags and no scripts.
        new GameObject("ButtonPause") { tag = "ButtonPause" };
        new GameObject("btnHunter") { tag = "Button" };
        new GameObject("txtBullets").AddComponent<TextMesh>();
        new GameObject("topCenter").AddComponent<PlayerControlScript>();
        // HUD reaches the pause menu only through this reference.
        Host.SetField(new GameObject("HUD").AddComponent<HUDScript>(), "pauseMenu", pauseMenu);
    }
}
