// Scenes SceneInGame and SceneInGameNight, built in code: the same objects, with the day or the night background art.
using UnityEngine;

/// <summary>
/// Both in-game scenes share one builder. The only difference is the background sprite, chosen by
/// the night flag.
/// </summary>
public static class RideScenes
{
    public static void add()
    {
        // The lambdas defer building until Player loads the scene, so each load creates fresh
        // objects.
        Player.addScene("SceneInGame", () => build(false));
        Player.addScene("SceneInGameNight", () => build(true));
    }

    private static void build(bool night)
    {
        Camera gui = Build.guiCamera();
        Vector3 g = Build.GuiCameraPosition;
        // The end-game, in-game and options GUIs are rebuilt and turned into prefabs on every
        // scene build. The options prefab reuses StartScenes.makeOptions.
        Build.add<GUIController>(gui.gameObject, "GuiEndGameType", Player.prefab(makeGuiEndGame()),
            "GuiInGameType", Player.prefab(makeGuiInGame()), "GuiInGameOptionsType", Player.prefab(StartScenes.makeOptions()));
        gui.gameObject.AddComponent<FPS>();

        // La partida: a fondo (150 km/h) el primer checkpoint (4000 m) llega a los ~58 s de los 75
        GameObject checkpoint = Build.obj("Checkpoint", null, RidePrefabs.AnchoRoad / 2, 0.5f, 4000);
        // The trigger is 20 m wider than the 16 m road (36 m across), so the bike crosses it in
        // any lane and slightly off the road.
        Build.add<BoxCollider>(checkpoint, "isTrigger", true, "size", new Vector3(RidePrefabs.AnchoRoad + 20, 4, 4));
        // This Checkpoint is handed to Game as _checkpoint. It sits at z 4000, half of the 8000 m
        // RaceDistance.
        Checkpoint cp = checkpoint.AddComponent<Checkpoint>();

        GameObject nitro = Build.obj("AudioSourceNitro", null);
        // The nitro sound starts with volume 0 and goes to Game as AudioSourceNitro.
        Build.add<AudioSource>(nitro, "clip", Build.clip("nitro"), "volume", 0f);
        // RainSound gets no components here; Game receives it only as an object.
        GameObject rain = Build.obj("RainSound", null);

        // Dibujo del tutorial: delante de la camara del GUI y de los botones del HUD; la primera vez se toca para seguir.
        // Game.Update pone [1] areas y [2] inclinacion; para los botones no pone ninguno: queda el de la escena, [0]
        Sprite[] tutorial = { Build.sprite("tutorial_buttons"), Build.sprite("tutorial_areas"), Build.sprite("tutorial_tilt") };
        // The tutorial picture is centred on the GUI camera position, one unit further along z.
        GameObject sprite = Build.box("Sprite_Tutorial", null, g.x, g.y, g.z + 1, 16.7f, 10);
        sprite.GetComponent<SpriteRenderer>().sprite = tutorial[0];
        // It starts inactive and is passed to Game as _Sprite_Tutorial, together with all three
        // images.
        sprite.SetActive(false);

        GameObject game = Build.obj("Game", null);
        game.AddComponent<AudioSource>();
        // The road width and lane count come from RidePrefabs, so Game and the road pieces agree
        // on 16 m split into 4 lanes of 4 m. InitialTime and CheckpointTime are both 75 s.
        Build.add<Game>(game, "MaxHealth", 100f, "MinVelocityOverTake", 60, "MinVelocityHighSpeed", 120, "MinVelocityOppositeDistance", 60,
            "ScoreOverTake", 50, "ScoreHighSpeedTime", 10, "ScoreDistance", 1, "ScoreOppositeDistance", 2, "ScoreCheckpoint", 1000, "ScoreWinRace", 3000,
            "MaxIACarPool", 20, "InitialTime", 75f, "CheckpointTime", 75f, "RaceDistance", 8000f,
            "CoeficienteMoneyDay", 0.5f, "CoeficienteMoneyNight", 0.75f, "AnchoRoad", RidePrefabs.AnchoRoad, "CantidadCarriles", RidePrefabs.CantidadCarriles,
            "_checkpoint", cp, "_hornSound", Build.clip("horn"), "_crashSounds", new[] { Build.clip("crash1"), Build.clip("crash2") },
            "_skidSound", Build.clip("skid"), "_backfireSound", Build.clip("backfire"), "AudioSourceNitro", nitro, "IACarHornSound", Build.clip("iacar_horn"),
            "_RainSound", rain, "_Sprite_Tutorial", sprite, "_ImagenesTutorial", tutorial);

        // The main camera starts over the middle of the road (x = 16 / 2 = 8), 3 m up and 40 m
        // along z.
        GameObject cam = Build.obj("Main Camera", null, RidePrefabs.AnchoRoad / 2, 3, 40);
        Build.add<Camera>(cam, "orthographic", false, "fieldOfView", 60f);
        // Two presets are given to CameraController: a near one (height 2.5, tilt 8, offset 6,
        // PlayerPos true) and a far one (5, 15, 10, PlayerPos false).
        Build.add<CameraController>(cam, "Camaras", new[] { camara(2.5f, 8, 6, true), camara(5, 15, 10, false) },
            "_tiempoLerp", 5f, "_InclinacionCamara", 10f);
        // The aspect ratio is read from the screen once, when the scene is built. A 1920x1080
        // screen gives 1.777.
        Build.add<FitViewport>(cam, "virtualAspectRatio", (float)Screen.width / Screen.height, "scaleMode", ScaleMode.ScaleToFit);

        Build.obj("SunLight", null, 0, 100, 0).AddComponent<Light>();

        // Al pasarlo la moto se pone trafico adelante; Game.init lo lleva a z 100
        GameObject spawner = Build.obj("IACarSpawner", null);
        // The trigger spans twice the road width (32 m), 4 m high and 2 m deep.
        Build.add<BoxCollider>(spawner, "isTrigger", true, "size", new Vector3(RidePrefabs.AnchoRoad * 2, 4, 2));
        // LayerMask -1 sets every bit, so all layers count. The race-mode options give
        // CantidadAutos 3 and LargoRoad 250; the time-mode options give 4 and 200.
        Build.add<IACarSpawner>(spawner, "m_mask", (LayerMask)(-1), "RaceModeOptions", options(3, 250), "TimeModeOptions", options(4, 200));

        // The countdown sits one unit above the GUI camera position and five along z. Its four
        // sprites are its children, each named after the sprite it shows.
        GameObject countDown = Build.obj("CountDown", null, g.x, g.y + 1, g.z + 5);
        Build.add<CountDown>(countDown, "_count_1", countSprite("count_1", countDown), "_count_2", countSprite("count_2", countDown),
            "_count_3", countSprite("count_3", countDown), "_count_go", countSprite("count_go", countDown));

        // The background sits 140 up and 400 along z. The night flag picks its sprite, and it is
        // the only part that differs between the two scenes.
        GameObject picture = Build.obj("Background", null, 0, 140, 400);
        Build.add<SpriteRenderer>(picture, "sprite", Build.sprite(night ? "background_night" : "background_day"));
        picture.AddComponent<PictureController>();
    }

    /// <summary>
    /// Copies the four arguments straight into a new Camara preset.
    /// </summary>
    private static CameraController.Camara camara(float altura, float inclinacion, float desplazamientoZ, bool playerPos)
    {
        CameraController.Camara c = new CameraController.Camara();
        c.Altura = altura;
        c.Inclinacion = inclinacion;
        c.DesplazamientoZ = desplazamientoZ;
        c.PlayerPos = playerPos;
        return c;
    }

    /// <summary>
    /// Copies the car count and road length into a new spawner options object.
    /// </summary>
    private static IACarSpawner.IACarSpawnerOptions options(int autos, int largo)
    {
        IACarSpawner.IACarSpawnerOptions o = new IACarSpawner.IACarSpawnerOptions();
        o.CantidadAutos = autos;
        o.LargoRoad = largo;
        return o;
    }

    /// <summary>
    /// The child object and its sprite share one name, so show prints count_1 as "count_1: sprite
    /// count_1".
    /// </summary>
    private static GameObject countSprite(string name, GameObject parent)
    {
        GameObject go = Build.obj(name, parent.transform);
        Build.add<SpriteRenderer>(go, "sprite", Build.sprite(name));
        return go;
    }

    // El HUD: HUD se pone delante de la camara del GUI (z + 2); los botones a z 0 tapan las areas (z 1)
    private static GameObject makeGuiInGame()
    {
        // The root is tagged HUD. Every input group, button, bar and label is created under it.
        GameObject root = Build.obj("GuiInGame", null);
        root.tag = "HUD";

        // The three input groups are built side by side and all handed to HUD. Input1 holds the
        // brake and accelerate areas, Input2 four buttons, and Input3 the turn areas plus a brake
        // button.
        GameObject input1 = Build.obj("Input1", root.transform);
        Build.box("area_brake", input1.transform, -4.2f, -0.5f, 1, 8.2f, 8);
        Build.box("area_accelerate", input1.transform, 4.2f, -0.5f, 1, 8.2f, 8);

        GameObject input2 = Build.obj("Input2", root.transform);
        Build.box("btn_left", input2.transform, -7, -3.8f, 0, 1.8f, 1.8f);
        Build.box("btn_right", input2.transform, -4.8f, -3.8f, 0, 1.8f, 1.8f);
        Build.box("btn_brake", input2.transform, 4.8f, -3.8f, 0, 1.8f, 1.8f);
        Build.box("btn_accelerate", input2.transform, 7, -3.8f, 0, 1.8f, 1.8f);

        GameObject input3 = Build.obj("Input3", root.transform);
        Build.box("area_turn_left", input3.transform, -4.2f, -0.5f, 1, 8.2f, 8);
        Build.box("area_turn_right", input3.transform, 4.2f, -0.5f, 1, 8.2f, 8);
        // A second btn_brake exists under Input2. findBox returns whichever enabled one comes
        // first, so a tap on btn_brake depends on which group is active.
        Build.box("btn_brake", input3.transform, 0, -4, 0, 2, 1.5f);

        // Horn and nitro hang directly off the root, outside the three groups, at x -7 and +7.
        Build.box("btn_horn", root.transform, -7, -1.3f, 0, 1.6f, 1.6f);
        Build.box("btn_nitro", root.transform, 7, -1.3f, 0, 1.6f, 1.6f);
        // Arriba a la izquierda: donde se suelta el toque de la pausa no hay botones de GuiInGameOptions
        GameObject top = Build.obj("BotonesSuperiores", root.transform, 0, 4.2f, 0);
        Build.box("btn_pause", top.transform, -7.3f, 0, 0, 1.2f, 1.2f);
        Build.box("btn_camara", top.transform, -5.6f, 0, 0, 1.2f, 1.2f);
        // The hand sprite sits 1.1 below the camera button at the same x, -5.6.
        GameObject hand = Build.obj("HandCamera", top.transform, -5.6f, -1.1f, 0);
        Build.add<SpriteRenderer>(hand, "sprite", Build.sprite("hand_camera"));

        // The crash glass sits at z 0.5, between the buttons at z 0 and the areas at z 1.
        GameObject glass = Build.obj("CrashGlass", root.transform, 0, 0, 0.5f);
        Build.add<SpriteRenderer>(glass, "sprite", Build.sprite("crash_glass")).sharedMaterial = Build.material("crash_glass");

        // LayerMask -1 lets HUD use every layer.
        Build.add<HUD>(root, "Layer", (LayerMask)(-1), "Input1", input1, "Input2", input2, "Input3", input3, "_CrashGlass", glass, "_HandCamera", hand);

        // Textos y barras
        GameObject timer = Build.obj("Timer", root.transform, -1.5f, 4.5f, 0);
        GameObject arrow = Build.obj("IndicadorDistancia", root.transform, 0, 3.4f, 0);
        GameObject flecha = Build.obj("FlechitaDistancia", arrow.transform);
        Build.add<SpriteRenderer>(flecha, "sprite", Build.sprite("flechita"));
        GameObject barHealth = Build.obj("BarHealth", root.transform, 5.5f, 4.5f, 0);
        GameObject barNitro = Build.obj("BarNitro", root.transform, 7.8f, 1, 0);
        GameObject barSpeed = Build.obj("BarHighSpeedTime", root.transform, -7, 2.6f, 0);
        GameObject barOvertakes = Build.obj("BarOvertakes", root.transform, -7, 1.6f, 0);
        GameObject barOpposite = Build.obj("BarOppositeDistance", root.transform, 7, 2.6f, 0);
        // The labels are created inside this call, as arguments. The three stat labels are
        // children of their bar objects, and each of those bars also gets a ShowBar.
        Build.add<LabelsHud>(root,
            "LabelNitro", Build.add<LevelBarNitro>(barNitro, "_NitroBar", Build.material("nitro_bar")),
            "LabelSpeed", Build.label("LabelSpeed", root.transform, "0", 0, -4.3f),
            "LabelScore", Build.label("LabelScore", root.transform, "0", 0, 4.5f),
            "LabelOverTakes", Build.label("LabelOverTakes", barOvertakes.transform, "0"),
            "LabelDistance", Build.label("LabelDistance", root.transform, "0.0", 2.5f, 4.5f),
            "LabelOppositeDistance", Build.label("LabelOppositeDistance", barOpposite.transform, "0.0"),
            "LabelHighSpeedTime", Build.label("LabelHighSpeedTime", barSpeed.transform, "0.0"),
            "levelHealth", Build.add<LevelBarHealth>(barHealth, "_healthBar", Build.material("health_bar")),
            "LabelTimer", Build.label("LabelTimer", timer.transform, "0.0"),
            "LabelDistancia", Build.label("LabelDistancia", arrow.transform, "", 0, -0.4f),
            "FlechitaDistancia", flecha,
            "HighSpeedTimeBar", barSpeed.AddComponent<ShowBar>(),
            "OppositeDistanceBar", barOpposite.AddComponent<ShowBar>(),
            "OverTakesBar", barOvertakes.AddComponent<ShowBar>());
        return root;
    }

    // El fin de la partida: cada parte del puntaje, el total, las monedas y los botones (que aparecen cuando cierra el aviso)
    private static GameObject makeGuiEndGame()
    {
        // Every label and button of the end screen is placed relative to this root.
        GameObject root = Build.obj("GuiEndGame", null);
        Transform t = root.transform;

        // The row sits at y -4. Left to right it holds restart (-5), reward (-2), remove ads (2)
        // and menu (5).
        GameObject row = Build.obj("Botonera", t, 0, -4, 0);
        GameObject restart = Build.button("button_restart", "btn_restart", row.transform, -5, 0);
        GameObject menu = Build.button("button_mainmenu", "btn_mainmenu", row.transform, 5, 0);
        GameObject removeAds = Build.button("button_removeads", "btn_removeads", row.transform, 2, 0);
        GameObject reward = Build.button("button_AdsReward", "btn_AdsReward", row.transform, -2, 0);

        // The popup is drawn half a unit toward -z from the root, and its text another 0.1 beyond
        // that.
        GameObject popup = Build.obj("Popup_Reward", t, 0, 0, -0.5f);
        Build.box("popup-reward", popup.transform, 0, 0, 0, 8, 5);
        TextMesh popupText = Build.label("Text_Popup_Reward", popup.transform, "", 0, 0, -0.1f);

        // The remove-ads and reward buttons are each passed twice, under two field names.
        Build.add<GuiEndGame>(root, "Layer", (LayerMask)(-1), "_btn_removeads", removeAds, "_btn_adsReward", reward,
            "_Popup_Reward", popup, "Text_Popup_Reward", popupText, "_CoinsRewards", 10000, "_Botonera", row,
            "_button_Menu", menu, "_button_RemoveAds", removeAds, "_button_Rewards", reward, "_button_Restart", restart);

        string[] parts = { "Distance", "HighSpeedTime", "OverTakes", "OppositeDistance", "Checkpoints" };
        object[] labels = {
            "LabelGameOver", Build.label("LabelGameOver", t, "", 0, 4.2f),
            "LabelScore", Build.label("LabelScore", t, "", 0, 3.4f),
            "LabelCheckPoint", Build.label("LabelCheckPoint", t, "", -4, 2.6f - 0.8f * 4),
            "LabelMoney", Build.label("LabelMoney", t, "", 0, -2.6f) };
        // labels holds 8 entries: 4 names, each followed by its label. The array length is 8 + 5 *
        // 4 = 28, because each part adds an info pair and a money pair.
        object[] fields = new object[labels.Length + parts.Length * 4];
        labels.CopyTo(fields, 0);
        for (int i = 0; i < parts.Length; i++)
        {
            // Rows step down by 0.8. For OverTakes (i = 2), y = 2.6 - 1.6 = 1.0 and k = 8 + 8 =
            // 16. LabelCheckPoint's y of 2.6 - 3.2 = -0.6 puts it on the Checkpoints row, at x -4.
            float y = 2.6f - 0.8f * i;
            int k = labels.Length + i * 4;
            fields[k] = "InfoLabel" + parts[i];
            fields[k + 1] = Build.label("InfoLabel" + parts[i], t, "", 0, y);
            fields[k + 2] = "MoneyLabel" + parts[i];
            fields[k + 3] = Build.label("MoneyLabel" + parts[i], t, "", 4, y);
        }
        // The flat array keeps the same order as every other Build.add call: each field name comes
        // right before its value.
        Build.add<LabelsGuiEndGame>(root, fields);
        return root;
    }
}
