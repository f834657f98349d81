// Pruebas del arranque, el menu principal y las opciones, jugados con los comandos del ejemplo.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with a PlayerRun.start call, drives the game with command strings and asserts
/// on the text log they return.
/// </summary>
public class StartTests
{
    // ScenePreLoading -> SceneLoading (0 % .. 90 % cuadro a cuadro) -> OnLoaded -> SceneMainMenu
    [Fact]
    public void StartLoadsFrameByFrameToMainMenu()
    {
        PlayerRun.start();
        Player.reset();
        // The player is reset and started at ScenePreLoading, so the loading sequence is seen from
        // its first frame.
        Player.start("ScenePreLoading");
        // One 0.017 s wait, about one frame at 60 fps, is enough to move into SceneLoading.
        Assert.Contains("scene SceneLoading", PlayerRun.run("wait 0.017"));
        // Each further frame raises the progress by 10: i = 0 expects "Progress: 0 %" and i = 9
        // expects "Progress: 90 %".
        for (int i = 0; i < 10; i++)
        {
            string shown = PlayerRun.run("wait 0.017", "show");
            Assert.Contains("scene SceneLoading", shown);
            Assert.Contains("Progress: " + i * 10 + " %", shown);
        }
        // The eleventh frame after entering SceneLoading finishes loading.
        string loaded = PlayerRun.run("wait 0.017", "show");
        Assert.Contains("BxAds OnLoaded", loaded);
        // OnLoaded must be logged before the main menu scene line.
        Assert.True(loaded.IndexOf("BxAds OnLoaded") < loaded.IndexOf("scene SceneMainMenu"));
        Assert.Contains("buttons: btn_play, btn_options, btn_help, btn_leaderboard, btn_rate, btn_share, btn_Achivements, btn_removeads", loaded);
        // Main guardo la musica del menu (MusicSource) y PrefabsList
        Assert.Contains("sound: listener 1, music 1 tr1", loaded);
        // PrefabsList must still be found after the scene change.
        Assert.NotNull(GameObject.FindWithTag("PrefabsList"));
        // PlayerRun.all returns the whole log so far, so this checks that no step logged an
        // exception.
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Los botones del menu principal
    [Fact]
    public void MainMenuButtons()
    {
        string help = PlayerRun.start("tap btn_help", "show", "key Escape", "show", "tap btn_help", "tap Sprite_Help", "show");
        // Each show begins with the scene line, so shows[1] is help open, shows[2] is after Escape
        // and shows[3] is after tapping the picture.
        string[] shows = help.Split("scene SceneMainMenu");
        Assert.Contains("Sprite_Help: sprite tutorial_buttons", shows[1]);
        // The trailing newline means Sprite_Help is the only button listed while help is open.
        Assert.Contains("buttons: Sprite_Help\n", shows[1]);
        Assert.DoesNotContain("Sprite_Help", shows[2]);          // Escape cierra la ayuda
        Assert.DoesNotContain("Sprite_Help", shows[3]);          // tocarla tambien
        Assert.DoesNotContain("quit", help);

        string sdk = PlayerRun.run("tap btn_rate", "tap btn_share", "tap btn_leaderboard", "tap btn_Achivements", "tap btn_removeads", "show");
        Assert.Contains("open url https://play.google.com/store/apps/details?id=com.examplestudio.racethetrafficmoto", sdk);
        Assert.Contains("BxAds OnShare", sdk);
        Assert.Contains("BxAds GPGShowLeaderboards", sdk);
        Assert.Contains("BxAds GPShowAchievements", sdk);
        // Billing is left unpaid here, so the removeads purchase fails and its button stays.
        Assert.Contains("Billing purchase removeads unpaid", sdk);
        Assert.DoesNotContain("remove ads success", sdk);
        Assert.Contains("btn_Achivements, btn_removeads\n", sdk);      // el boton sigue

        string exit = PlayerRun.run("key Escape", "show");
        // Escape on the main menu must end the log with OnExitGame and then quit.
        Assert.EndsWith("BxAds OnExitGame\nquit\n", exit);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Las opciones desde el menu; atras, cruz y Escape vuelven al menu
    [Fact]
    public void OptionsFromMainMenu()
    {
        string options = PlayerRun.start("tap btn_options", "show", "tap btn_inputmode3", "show");
        // Tapping btn_options also logs the scene line, so shows[2] is the first show and shows[3]
        // is the one after picking mode 3.
        string[] shows = options.Split("scene SceneOptions");
        Assert.Contains("buttons: btn_cruz, btn_inputmode1, btn_inputmode2, btn_inputmode3, btn_sound, btn_music, btn_back\n", shows[2]);
        // After a fresh start, mode 2 is the one marked on.
        Assert.Contains("btn_inputmode2_on: sprite on", shows[2]);
        Assert.DoesNotContain("btn_inputmode3_on", shows[2]);
        Assert.Contains("btn_inputmode3_on: sprite on", shows[3]);
        Assert.DoesNotContain("btn_inputmode2_on", shows[3]);

        // Each way of closing must return to the menu, and reopening options readies the next one.
        foreach (string close in new[] { "tap btn_back", "tap btn_cruz", "key Escape" })
        {
            Assert.Contains("scene SceneMainMenu\nBackground: sprite background", PlayerRun.run(close, "show"));
            Assert.Contains("scene SceneOptions", PlayerRun.run("tap btn_options"));
        }
        // After the loop options is open, so back and then play must reach car selection.
        Assert.Contains("scene SceneCarSelection", PlayerRun.run("tap btn_back", "tap btn_play"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // La ayuda muestra el dibujo del modo de control guardado
    [Fact]
    public void HelpPictureFollowsInputMode()
    {
        PlayerRun.start();
        // The index mode - 1 maps modes 1 to 3 onto pictures, for example mode 2 gives
        // tutorial_buttons.
        string[] pictures = { "tutorial_tilt", "tutorial_buttons", "tutorial_areas" };
        for (int mode = 1; mode <= 3; mode++)
        {
            // The last tap closes help, so the next loop starts at the main menu.
            string shown = PlayerRun.run("tap btn_options", "tap btn_inputmode" + mode, "tap btn_back", "tap btn_help", "show", "tap Sprite_Help");
            Assert.Contains("Sprite_Help: sprite " + pictures[mode - 1], shown);
        }
    }

    // Sonido y musica: se aplican al tocarlos (AudioListener y MusicSource) y quedan guardados
    [Fact]
    public void SoundAndMusicSavedAndApplied()
    {
        // Sound and music are each tapped once, from on to off, before options is reopened.
        string off = PlayerRun.start("tap btn_options", "tap btn_sound", "tap btn_music", "tap btn_back", "tap btn_options", "show");
        Assert.Contains("sound: listener 0, music 0 tr1", off);
        Assert.DoesNotContain("btn_sound_on", off);
        Assert.DoesNotContain("btn_music_on", off);
        // The GetInt defaults are the opposite of the expected values, so a missing key fails the
        // test.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));

        string on = PlayerRun.run("tap btn_sound", "tap btn_music", "show");
        Assert.Contains("sound: listener 1, music 1 tr1", on);
        Assert.Contains("btn_sound_on: sprite on", on);
        Assert.Contains("btn_music_on: sprite on", on);
        Assert.Equal(1, PlayerPrefs.GetInt("Sound", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Music", 0));
    }

    // Main con Reset borra la partida guardada y cierra el juego
    [Fact]
    public void MainResetWipesSavedGame()
    {
        PlayerRun.start("tap btn_options", "tap btn_inputmode3", "tap btn_back");
        // Coins and the input mode are saved so the reset has stored data to wipe.
        Market.Store.Instance.Give(Market.Store.Instance.FindCoin(), 5000);
        Market.Store.Instance.Save();
        Assert.True(PlayerPrefs.HasKey("TurnMode"));

        // Un arranque nuevo con la bandera Reset puesta en la escena de carga
        Object.Destroy(GameObject.Find("Main"));
        // SceneLoading is registered to build a Main with the progress bar material and Reset
        // true.
        Player.addScene("SceneLoading", () =>
            Build.add<Main>(new GameObject("Main"), "_progressBar", Build.material("progressBar"), "Reset", true));
        Application.LoadLevel("ScenePreLoading");
        // One second of waiting covers the load.
        string reset = PlayerRun.run("wait 1");

        // The reset banner must follow the SceneLoading line directly, and quit must follow the
        // banner.
        Assert.Contains("scene SceneLoading\n********************   RESET GAME   ********************\nquit", reset);
        Assert.False(PlayerPrefs.HasKey("TurnMode"));
        Assert.Equal(0f, Market.Store.Instance.FindCoin().Stock);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }
}
