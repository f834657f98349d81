// Scenes SceneCarSelection, SceneStore, SceneConductorSelection, SceneModeSelection, SceneTimeSelection
// and SceneInputSelection, built in code.
using UnityEngine;

/// <summary>
/// Each scene is registered as a builder method. Each one creates the GUI camera, a GUI root at
/// that camera's position, and the buttons wired into one GUI script.
/// </summary>
public static class SelectionScenes
{
    // Los scripts usan todas las capas
    private static readonly LayerMask AllLayers = -1;

    // Donde van los botones: delante de la camara del GUI (x en +-8.3, y en +-5, z de 1 a 9)
    private const float Top = 4.2f, Left = -7.3f, Right = 7.3f, Front = 5;

    public static void add()
    {
        // Scenes are only registered here. Each method runs when Player loads that scene.
        Player.addScene("SceneCarSelection", carSelection);
        Player.addScene("SceneStore", store);
        Player.addScene("SceneConductorSelection", conductorSelection);
        Player.addScene("SceneModeSelection", modeSelection);
        Player.addScene("SceneTimeSelection", timeSelection);
        Player.addScene("SceneInputSelection", inputSelection);
    }

    // El objeto del script del GUI, donde esta la camara del GUI
    private static Transform gui(string name)
    {
        // The root sits exactly at the GUI camera position, so child offsets are relative to that
        // camera. Front = 5 places buttons 5 units along z from it.
        return Build.obj(name, null, Build.GuiCameraPosition.x, Build.GuiCameraPosition.y, Build.GuiCameraPosition.z).transform;
    }

    // La moto se muestra sobre la base giratoria, vista por una camara comun (sin CameraController)
    private static Transform bikeStage()
    {
        // The plain camera at (0, 1.5, -5), with no rotation set, faces +z toward the Base at the
        // origin, 5 units away.
        GameObject cam = Build.obj("Main Camera", null, 0, 1.5f, -5);
        cam.tag = "MainCamera";
        Build.add<Camera>(cam, "orthographic", false);
        return Build.obj("Base", null).transform;
    }

    private static void carSelection()
    {
        // The returned camera is discarded; the call is made for the GUI camera it creates.
        Build.guiCamera();
        Transform turntable = bikeStage();
        Transform gui = SelectionScenes.gui("GuiCarSelection");

        GameObject back = Build.button("Button_Back", "btn_back", gui, Left, Top, Front);
        GameObject store = Build.button("Button_Store", "btn_store", gui, Right, Top, Front);
        TextMesh money = Build.label("LabelMoney", gui, "", 4.5f, Top, Front);
        GameObject prevCar = Build.button("Button_LeftMoto", "btn_prevcar", gui, Left, 0.5f, Front);
        GameObject nextCar = Build.button("Button_RightMoto", "btn_nextcar", gui, Right, 0.5f, Front);
        GameObject prevColor = Build.button("Button_LeftColor", "btn_prevColor", gui, -2.5f, -2, Front);
        GameObject nextColor = Build.button("Button_RightColor", "btn_nextColor", gui, 2.5f, -2, Front);

        // Barras de nivel con los rangos de showCarInfo (motor: maxRPM * 0.01 * radio * 1.5) y botones de mejora
        LevelBar engine = levelBar(gui, "Engine", -2.8f, 20, 45);
        // Brake spans 10 to 40 and handling 5 to 25. The level-0 bike's 20 brake force and 10
        // handling force both fall inside them. Engine gives 5150 * 0.01 * 0.35 * 1.5 ≈ 27, within
        // 20 to 45.
        LevelBar brake = levelBar(gui, "Brake", -3.6f, 10, 40);
        LevelBar handling = levelBar(gui, "Handling", -4.4f, 5, 25);
        // Each upgrade button is on its bar's row (y -2.8, -3.6, -4.4) at x -1.5. The price label
        // sits at x -0.5.
        GameObject upEngine = Build.button("Button_BuyUpgradeEngine", "btn_buyupgradeEngine", gui, -1.5f, -2.8f, Front);
        GameObject upBrake = Build.button("Button_BuyUpgradeBrake", "btn_buyupgradeBrake", gui, -1.5f, -3.6f, Front);
        GameObject upHandling = Build.button("Button_BuyUpgradeHandling", "btn_buyupgradeHandling", gui, -1.5f, -4.4f, Front);
        TextMesh enginePrice = Build.label("LabelUpgradeEnginePrice", gui, "", -0.5f, -2.8f, Front);
        TextMesh brakePrice = Build.label("LabelUpgradeBrakePrice", gui, "", -0.5f, -3.6f, Front);
        TextMesh handlingPrice = Build.label("LabelUpgradeHandlingPrice", gui, "", -0.5f, -4.4f, Front);

        // Jugar con la moto propia; comprar la ajena (Ob_buy con su precio), en el mismo lugar
        GameObject play = Build.button("Button_Play", "btn_play", gui, 6, -4, Front);
        // Ob_buy is at (6, -3). Its buy button is offset by -1, which lands it on Play's spot at
        // (6, -4).
        GameObject obBuy = Build.obj("Ob_buy", gui, 6, -3, Front);
        Build.add<SpriteRenderer>(obBuy, "sprite", Build.sprite("Ob_buy"));
        TextMesh carPrice = Build.label("LabelCarPrice", obBuy.transform, "", 0, 0.5f);
        GameObject buy = Build.button("Button_Buy", "btn_buy", obBuy.transform, 0, -1);

        // Deslizar aqui gira la moto; detras de los botones
        Build.box("area_rotation", gui, 0, 1, 8, 12, 5);

        // The same play and upgrade objects are given under two field names each. The confirmation
        // dialog prefab is built fresh for this scene.
        Build.add<GuiCarSelection>(gui.gameObject, "Layer", AllLayers, "btn_play", play, "Ob_buy", obBuy, "btn_buy", buy,
            "btn_engine", upEngine, "btn_handling", upHandling, "btn_brake", upBrake, "GuiConfirmPrefab", confirmDialog(),
            "LabelMoney", money, "LabelCarPrice", carPrice, "LabelUpgradeEnginePrice", enginePrice,
            "LabelUpgradeBrakePrice", brakePrice, "LabelUpgradeHandlingPrice", handlingPrice,
            "_levelSpeed", engine, "_levelHandling", handling, "_levelBrake", brake, "_base", turntable,
            "_button_Back", back, "_button_Store", store, "_button_Play", play, "_Button_BuyUpgradeEngine", upEngine,
            "_Button_BuyUpgradeHandling", upHandling, "_Button_BuyUpgradeBrake", upBrake,
            "_Button_LeftMoto", prevCar, "_Button_RightMoto", nextCar, "_Button_LeftColor", prevColor, "_Button_RightColor", nextColor);

        // La oferta de desbloquear todo: la pregunta la hace el SDK; sus controles quedan ocultos
        Transform unlockAll = SelectionScenes.gui("GuiUnlockAll");
        // The controls sit one unit along z from the GuiUnlockAll root. GuiUnlockAll receives only
        // the Controls parent, not the two buttons.
        GameObject controls = Build.obj("Controls", unlockAll, 0, 0, 1);
        Build.button("Button_UnlockYes", "btn_unlock_yes", controls.transform, -2, -1);
        Build.button("Button_UnlockNo", "btn_unlock_no", controls.transform, 2, -1);
        Build.add<GuiUnlockAll>(unlockAll.gameObject, "Layer", AllLayers, "Controls", controls);
    }

    // Una barra: el nivel actual, el siguiente y el maximo se estiran en x
    private static LevelBar levelBar(Transform parent, string name, float y, float min, float max)
    {
        // Every bar starts at x -5.5 on its own row. Its label and three level images are its
        // children.
        GameObject bar = Build.obj("LevelBar" + name, parent, -5.5f, y, Front);
        TextMesh label = Build.label("Label" + name, bar.transform);
        // The min and max are the range within which the bar places its levels.
        return Build.add<LevelBar>(bar, "_nombre", name, "_minLevel", min, "_maxLevel", max,
            "_imgLevel", Build.obj(name + "Level", bar.transform).transform,
            "_imgNextLevel", Build.obj(name + "NextLevel", bar.transform).transform,
            "_imgMaxLevel", Build.obj(name + "MaxLevel", bar.transform).transform, "_labelNombre", label);
    }

    // El dialogo de confirmacion (Player.prefab): una caja delante de toda la pantalla, asi el toque que lo
    // abre termina sobre el dialogo; delante de ella, si y no
    private static GameObject confirmDialog()
    {
        // The dialog root is named "Player" and sits at the GUI camera position.
        Transform dialog = gui("Player");
        // The panel is 17 by 10.5, larger than the 16.6 by 10 button area, and lies at z 2. The
        // labels and buttons at z 1 are in front of it.
        Build.box("Panel_Confirm", dialog, 0, 0, 2, 17, 10.5f);
        Build.label("LabelConfirm", dialog, "Are you sure?", 0, 1, 1);
        Build.button("Button_Yes", "btn_confirm_yes", dialog, -2, -1, 1);
        Build.button("Button_No", "btn_confirm_no", dialog, 2, -1, 1);
        return Player.prefab(dialog.gameObject);
    }

    private static void store()
    {
        Build.guiCamera();
        Transform gui = SelectionScenes.gui("GuiStore");
        GameObject back = Build.button("Button_Back", "btn_back", gui, Left, Top, Front);
        TextMesh money = Build.label("LabelMoney", gui, "", 4.5f, Top, Front);
        // Pack buttons step 4 apart: x = -6, -2, 2 and 6.
        GameObject[] packs = new GameObject[4];
        for (int i = 0; i < packs.Length; i++)
            packs[i] = Build.button("Button_Buy" + (i + 1), "btn_buy" + (i + 1), gui, -6 + 4 * i, 1, Front);
        // The four store actions share row y -2.5, at x -5, -1.7, 1.7 and 5.
        GameObject removeAds = Build.button("Button_RemoveAds", "btn_remove_ads", gui, -5, -2.5f, Front);
        GameObject unlockAll = Build.button("Button_UnlockAll", "btn_unlock_all", gui, -1.7f, -2.5f, Front);
        GameObject fullVersion = Build.button("Button_FullVersion", "btn_fullVersion", gui, 1.7f, -2.5f, Front);
        GameObject restore = Build.button("Button_RestoreTransactions", "btn_restoreTransactions", gui, 5, -2.5f, Front);
        // Lo que GuiStore oculta al empezar (el aviso de restaurar de iOS); el boton de restaurar queda
        GameObject restoreIos = Build.obj("RestoreTransactions_iOS", gui, 5, -3.5f, Front);

        // The restore button and RestoreTransactions_iOS go in under different fields: restoreIos
        // as _btn_restoreTransactions, restore as _button_RestoreTrans.
        Build.add<GuiStore>(gui.gameObject, "Layer", AllLayers, "_btn_removeads", removeAds, "_btn_unlockall", unlockAll,
            "_btn_fullVersion", fullVersion, "_btn_restoreTransactions", restoreIos, "_labelMoney", money,
            "_button_Back", back, "_button_Buy1", packs[0], "_button_Buy2", packs[1], "_button_Buy3", packs[2],
            "_button_Buy4", packs[3], "_button_FullVersion", fullVersion, "_button_RemoveAds", removeAds,
            "_button_RestoreTrans", restore, "_button_UnlockAll", unlockAll);
    }

    private static void conductorSelection()
    {
        Build.guiCamera();
        // This scene uses the same turntable setup as car selection, with a camera 5 units back
        // from the Base.
        Transform turntable = bikeStage();
        Transform gui = SelectionScenes.gui("GuiConductorSelection");
        GameObject back = Build.button("Button_Back", "btn_back", gui, Left, Top, Front);
        GameObject prev = Build.button("Button_LeftConductor", "btn_prevcar", gui, Left, 0.5f, Front);
        GameObject next = Build.button("Button_RightConductor", "btn_nextcar", gui, Right, 0.5f, Front);
        GameObject play = Build.button("Button_Play", "btn_play", gui, 6, -4, Front);
        Build.box("area_rotation", gui, 0, 1, 8, 12, 5);

        // El blanco que se desvanece al entrar
        GameObject blanco = Build.obj("Panel_Blanco", gui, 0, 0, 3);
        // At z 3 the white panel is nearer the GUI camera than the buttons at z 5.
        blanco.AddComponent<MeshRenderer>().sharedMaterial = Build.material("Blanco");

        Build.add<GuiConductorSelection>(gui.gameObject, "Layer", AllLayers, "Panel_Blanco", blanco, "_base", turntable,
            "_button_Back", back, "_button_Play", play, "_Button_LeftConductor", prev, "_Button_RightConductor", next);
    }

    private static void modeSelection()
    {
        Build.guiCamera();
        Transform gui = SelectionScenes.gui("GuiModeSelection");
        GameObject back = Build.button("Button_Back", "btn_back", gui, Left, Top, Front);
        // The three mode buttons sit on one row at x -5, 0 and 5.
        Build.add<GuiModeSelection>(gui.gameObject, "Layer", AllLayers, "_button_Back", back,
            "_button_OneWay", Build.button("Button_OneWay", "btn_oneway", gui, -5, 0, Front),
            "_button_TwoWay", Build.button("Button_TwoWay", "btn_twoway", gui, 0, 0, Front),
            "_button_Race", Build.button("Button_Race", "btn_race", gui, 5, 0, Front));
    }

    private static void timeSelection()
    {
        Build.guiCamera();
        Transform gui = SelectionScenes.gui("GuiTimeSelection");
        // Day and night sit symmetrically at x -3 and +3.
        Build.add<GuiTimeSelection>(gui.gameObject, "Layer", AllLayers,
            "_button_Back", Build.button("Button_Back", "btn_back", gui, Left, Top, Front),
            "_button_Day", Build.button("Button_Day", "btn_day", gui, -3, 0, Front),
            "_button_Night", Build.button("Button_Night", "btn_night", gui, 3, 0, Front));
    }

    private static void inputSelection()
    {
        Build.guiCamera();
        Transform gui = SelectionScenes.gui("GuiInputSelection");
        GameObject back = Build.button("Button_Back", "btn_back", gui, Left, Top, Front);
        GameObject play = Build.button("Button_Play", "btn_play", gui, 6, -4, Front);
        // The three input modes are numbered 1 to 3 and placed at x -5, 0 and 5.
        Build.add<GuiInputSelection>(gui.gameObject, "Layer", AllLayers, "_button_Back", back, "_button_Play", play,
            "_btn_input1", inputMode(gui, 1, -5), "_btn_input2", inputMode(gui, 2, 0), "_btn_input3", inputMode(gui, 3, 5));
    }

    // Un modo de control: su marca (_btnOn) se ve solo en el modo elegido
    private static GameObject inputMode(Transform parent, int mode, float x)
    {
        GameObject button = Build.button("Button_InputMode" + mode, "btn_inputmode" + mode, parent, x, 0, Front);
        // The mark is a child 1.2 below its button, and its sprite shares the child's name.
        GameObject on = Build.obj("InputMode" + mode + "_On", button.transform, 0, -1.2f);
        Build.add<SpriteRenderer>(on, "sprite", Build.sprite("InputMode" + mode + "_On"));
        // Each button's BtnController holds its own mark as _btnOn.
        Build.add<BtnController>(button, "_btnOn", on);
        return button;
    }
}
