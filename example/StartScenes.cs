// Scenes ScenePreLoading, SceneLoading, SceneMainMenu and SceneOptions, built in code.
using UnityEngine;

public static class StartScenes
{
    public static void add()
    {
        Player.addScene("ScenePreLoading", () => Build.add<PreLoading>(new GameObject("PreLoading")));
        Player.addScene("SceneLoading", sceneLoading);
        Player.addScene("SceneMainMenu", sceneMainMenu);
        Player.addScene("SceneOptions", sceneOptions);
    }

    // Main carga los recursos; el texto y la barra de progreso quedan en la escena, Main y LeaderBoard persisten
    private static void sceneLoading()
    {
        Build.guiCamera();
        TextMesh text = Build.label("Progress", null, "", 0, Build.GuiCameraPosition.y - 2, 5);
        Build.add<Main>(new GameObject("Main"), "text", text, "_progressBar", Build.material("progressBar"), "Reset", false);
        Build.add<LeaderBoard>(new GameObject("LeaderBoard"));
    }

    private static void sceneMainMenu()
    {
        Build.guiCamera();
        background();

        GameObject menu = Build.obj("GuiMainMenu", null, 0, Build.GuiCameraPosition.y, 5);
        Transform t = menu.transform;
        GameObject play = Build.button("Button_Play", "btn_play", t, 0, 1);
        GameObject options = Build.button("Button_Options", "btn_options", t, -3, -1.5f);
        GameObject help = Build.button("Button_Help", "btn_help", t, 0, -1.5f);
        GameObject leaderboard = Build.button("Button_Leaderboard", "btn_leaderboard", t, 3, -1.5f);
        GameObject rate = Build.button("Button_Rate", "btn_rate", t, -6, -3.5f);
        GameObject share = Build.button("Button_Share", "btn_share", t, -3, -3.5f);
        GameObject achievements = Build.button("Button_Achivements", "btn_Achivements", t, 3, -3.5f);
        GameObject removeads = Build.button("Button_RemoveAds", "btn_removeads", t, 6, -3.5f);

        // El boton de quitar anuncios parpadea: su sprite necesita un material
        SpriteRenderer removeadsSprite = removeads.GetComponentsInChildren<SpriteRenderer>()[0];
        removeadsSprite.sharedMaterial = Build.material("removeads");
        Build.add<RemoveAdsBlink>(removeads, "_sprite", removeadsSprite);

        // La ayuda: una caja delante de los botones, oculta hasta tocar btn_help
        GameObject spriteHelp = Build.box("Sprite_Help", t, 0, 0, -2, 16, 10);
        spriteHelp.SetActive(false);

        Build.add<GuiMainMenu>(menu,
            "_btn_Play", play, "_btn_Option", options, "_btn_Help", help, "_btn_Leaderboard", leaderboard,
            "_btn_Rate", rate, "_btn_rate", rate, "_btn_Share", share, "_btn_Achivements", achievements,
            "_btn_Removeads", removeads, "_btn_removeads", removeads, "_Sprite_Help", spriteHelp,
            // goHelp: [0] botones, [1] areas tactiles, [2] inclinacion
            "_ImagenesTutorial", new[] { Build.sprite("tutorial_buttons"), Build.sprite("tutorial_areas"), Build.sprite("tutorial_tilt") });
    }

    private static void sceneOptions()
    {
        Build.guiCamera();
        background();
        makeOptions();
    }

    // Las opciones: en el menu (SceneOptions) y como prefab de la pausa en la carrera.
    // GuiInGameOptions se pone en su Start 10 delante de la camara del GUI: los hijos van a z -5.
    public static GameObject makeOptions()
    {
        GameObject gui = new GameObject("GuiInGameOptions");
        Transform t = gui.transform;
        GameObject cruz = Build.button("Button_Cruz", "btn_cruz", t, 7, 4, -5);
        GameObject input1 = toggle("Button_InputMode1", "btn_inputmode1", t, -4, 2);
        GameObject input2 = toggle("Button_InputMode2", "btn_inputmode2", t, 0, 2);
        GameObject input3 = toggle("Button_InputMode3", "btn_inputmode3", t, 4, 2);
        GameObject sound = toggle("Button_Sound", "btn_sound", t, -2, -0.5f);
        GameObject music = toggle("Button_Music", "btn_music", t, 2, -0.5f);
        GameObject back = Build.button("Button_Back", "btn_back", t, -6, -3.5f, -5);
        // Los de la carrera; setMainMenuOptions los oculta en el menu
        GameObject mainmenu = Build.button("Button_MainMenu", "btn_mainmenu", t, -2, -3.5f, -5);
        GameObject resume = Build.button("Button_Resume", "btn_resume", t, 2, -3.5f, -5);
        GameObject restart = Build.button("Button_Restart", "btn_restart", t, 6, -3.5f, -5);

        Build.add<GuiInGameOptions>(gui, "Layer", (LayerMask)(-1),
            "_btn_back", back, "_btn_mainmenu", mainmenu, "_btn_resume", resume, "_btn_restart", restart,
            "_btn_input1", input1, "_btn_input2", input2, "_btn_input3", input3, "_btn_sound", sound, "_btn_music", music,
            "_button_Menu", mainmenu, "_button_Resume", resume, "_button_Back", back, "_button_Restart", restart, "_button_Cruz", cruz);
        return gui;
    }

    // Un boton con BtnController: su hijo NOMBRE_on es la marca "on" que changeSprite muestra u oculta
    private static GameObject toggle(string name, string box, Transform parent, float x, float y)
    {
        GameObject go = Build.button(name, box, parent, x, y, -5);
        GameObject on = Build.obj(box + "_on", go.transform);
        Build.add<SpriteRenderer>(on, "sprite", Build.sprite("on"));
        Build.add<BtnController>(go, "_btnOn", on);
        return go;
    }

    private static void background()
    {
        GameObject bg = Build.obj("Background", null, 0, Build.GuiCameraPosition.y, 9);
        Build.add<SpriteRenderer>(bg, "sprite", Build.sprite("background"));
        bg.AddComponent<BackGroundScale>();
    }
}
