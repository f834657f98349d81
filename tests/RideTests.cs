// Pruebas de la carrera: la partida, la pausa, el fin, y las clases de la carrera (trafico, choque, checkpoint, camino).
using System;
using System.Globalization;
using System.Linq;
using Market;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots a fresh game through ride, which calls PlayerRun.start. It drives the game only
/// with typed commands. It reads results from two places: the text printed by "show", and the live
/// Game, bike and Configuration objects. Every test ends by checking that nothing printed since
/// boot contains "exception".
/// </summary>
public class RideTests
{
    /// <summary>
    /// The Game is looked up by name on every access. After a scene change or a restart, it
    /// therefore comes from the scene now loaded.
    /// </summary>
    private static Game game { get { return GameObject.Find("Game").GetComponent<Game>(); } }
    /// <summary>
    /// This is the player bike as Game holds it. Its position is used for the steering, overtake
    /// and crash checks.
    /// </summary>
    private static GameObject bike { get { return game.getPlayerCar(); } }
    /// <summary>
    /// The bike's speed in km/h. Tests compare it with fixed thresholds (100, 110, 155) and with
    /// game.getMinVelocityOverTake.
    /// </summary>
    private static float kph { get { return bike.GetComponent<CarController>().speedometer.KPH; } }
    /// <summary>
    /// The coin stock held in the Store. After a restart, a return to the menu or a timeout, it is
    /// compared with half the score, floored.
    /// </summary>
    private static float coins { get { return Store.Instance.FindCoin().Stock; } }

    // De la seleccion a la carrera, la primera vez (con la eleccion de controles): queda el dibujo del tutorial
    private static string ride(string mode, string time = "btn_day", string input = "btn_inputmode2")
    {
        // Three taps of btn_play reach mode selection from the main menu: first car selection,
        // then rider selection, then modes. Next come the mode, day or night, and the controls.
        // start wipes the saved player, so the controls screen always appears, and its btn_play
        // opens the ride. The default btn_inputmode2 is the buttons mode. The returned text holds
        // the scene lines, so callers can check which scene loaded.
        return PlayerRun.start("tap btn_play", "tap btn_play", "tap btn_play", "tap " + mode, "tap " + time, "tap " + input, "tap btn_play");
    }

    // Se cierra el tutorial y pasa la cuenta 3-2-1-GO
    private static void play()
    {
        // Tapping the tutorial image starts the 3-2-1-GO count. Waiting 3 seconds lets the count
        // finish, and the assert confirms the state moved from begin to play before any test
        // drives the bike.
        PlayerRun.run("tap Sprite_Tutorial", "wait 3");
        Assert.Equal(eGameState.play, game.getGameState());
    }

    // El texto de un label en lo ultimo que mostro 'show'
    private static string label(string shown, string name)
    {
        // Last takes the newest matching line, so when the text holds several "show" dumps the
        // latest value wins. If no line starts with the name and ": ", Last throws and the test
        // fails.
        string line = shown.Split('\n').Last(l => l.StartsWith(name + ": "));
        // Skips the name and the two characters ": ". For example, "LabelOverTakes: 3" with the
        // name "LabelOverTakes" gives "3".
        return line.Substring(name.Length + 2);
    }

    private static float number(string shown, string name)
    {
        // Only the first space-separated word is parsed, so any trailing unit is dropped.
        // NumberStyles.Any with the invariant culture also accepts the group separators that "n"
        // formatting writes: "1,234.5" parses to 1234.5.
        return float.Parse(label(shown, name).Split(' ')[0], NumberStyles.Any, CultureInfo.InvariantCulture);
    }

    private static string[] buttons(string shown)
    {
        // The "buttons" line lists what a tap can reach right now. RemoveEmptyEntries turns an
        // empty list into an empty array instead of one empty name.
        return label(shown, "buttons").Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
    }

    // Un auto del trafico puesto delante de la moto (dz), corrido dx de costado
    private static IACarController place(float dz, float dx = 0)
    {
        // Takes a traffic car from the game, activates it in lane 2 with its speed set, and then
        // overwrites its position. Its real x therefore comes from dx, not from the lane.
        IACarController car = game.getIACar().GetComponent<IACarController>();
        car.setIsActive(true);
        car.setNumeroCarril(2);
        car.setVelocity();
        Vector3 p = bike.transform.position;
        // The position is relative to the bike at call time. With dx 0 the car sits straight in
        // the bike's path, which the horn and crash checks rely on.
        car.transform.position = new Vector3(p.x + dx, 0.2f, p.z + dz);
        return car;
    }

    // Tutorial, cuenta, acelerar, doblar, adelantar, nitro y camara (modo botones)
    [Fact]
    public void RideGoesFromTutorialAndCountdownToSpeedScoreAndTime()
    {
        ride("btn_oneway");
        string first = PlayerRun.run("show");
        Assert.Contains("scene SceneInGame", first);
        Assert.Equal("sprite tutorial_buttons", label(first, "Sprite_Tutorial"));
        // While the tutorial shows, its image is the only thing a tap can reach, and the game
        // stays in begin.
        Assert.Equal(new[] { "Sprite_Tutorial" }, buttons(first));
        Assert.Equal(eGameState.begin, game.getGameState());

        // Closing the tutorial brings up the count sprites and marks the tutorial as seen in
        // Configuration. Because of that flag, the restart checked in the pause test shows no
        // tutorial.
        string count = PlayerRun.run("tap Sprite_Tutorial", "show");
        Assert.Contains(": sprite count_", count);
        Assert.DoesNotContain("Sprite_Tutorial", count);
        Assert.True(Configuration.Instance.getTutorialShowed());
        PlayerRun.run("wait 3");
        Assert.Equal(eGameState.play, game.getGameState());

        // After 20 seconds of throttle the checks are: speed over 100, distance over 1, score over
        // 1000, the timer under 60, and at least one car passed.
        string riding = PlayerRun.run("hold btn_accelerate 20", "show");
        Assert.DoesNotContain(": sprite count_", riding);
        Assert.True(number(riding, "LabelSpeed") > 100);
        Assert.True(number(riding, "LabelDistance") > 1);
        Assert.True(number(riding, "LabelScore") > 1000);
        Assert.True(number(riding, "LabelTimer") < 60);
        Assert.True(number(riding, "LabelOverTakes") > 0);
        Assert.Contains("btn_accelerate", buttons(riding));

        // Steering counts only if holding a direction for one second moves x by more than 1: left
        // lowers x, right raises it.
        float x = bike.transform.position.x;
        PlayerRun.run("hold btn_accelerate,btn_left 1");
        Assert.True(bike.transform.position.x < x - 1);
        x = bike.transform.position.x;
        PlayerRun.run("hold btn_accelerate,btn_right 1");
        Assert.True(bike.transform.position.x > x + 1);

        // Nitro: pasa la velocidad maxima y se gasta
        float nitro = game.getNitro();
        // Three seconds of nitro must take the speed past 155 km/h and leave less nitro than the
        // amount read just before.
        PlayerRun.run("hold btn_nitro 3");
        Assert.True(kph > 155);
        Assert.True(game.getNitro() < nitro);

        // Camara: cambia, se guarda, y la mano que la senala se va
        Assert.Contains("HandCamera", riding);
        Transform cam = GameObject.Find("Main Camera").transform;
        Assert.InRange(cam.position.y, 4.5f, 5.5f);
        string changed = PlayerRun.run("tap btn_camara", "show");
        Assert.Equal(eCamara.Camara1, Configuration.Instance.getCamara());
        Assert.InRange(cam.position.y, 2, 3);
        Assert.DoesNotContain("HandCamera", changed);
        // PlayerRun.all covers everything printed since boot, so an exception logged at any
        // earlier step also fails the test.
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Inclinar con las areas, y en la pausa los controles de areas con aceleracion sola
    [Fact]
    public void TiltAndTouchAreasRideAndPauseChangesTheInputMode()
    {
        // btn_inputmode1 means tilt to turn and touch areas to accelerate, so the tutorial shows
        // the tilt image.
        ride("btn_oneway", "btn_day", "btn_inputmode1");
        Assert.Equal("sprite tutorial_tilt", label(PlayerRun.run("show"), "Sprite_Tutorial"));
        play();
        PlayerRun.run("hold area_accelerate 3");
        float speed = kph, x = bike.transform.position.x;
        Assert.True(speed > 60);
        PlayerRun.run("tilt -0.5 1");
        Assert.True(bike.transform.position.x < x - 1);
        PlayerRun.run("hold area_brake 1");
        Assert.True(kph < speed);

        // The input mode can be changed inside the pause. Resume starts the count again, so the
        // 3-second wait comes before show. btn_inputmode3 stores automatic acceleration.
        string paused = PlayerRun.run("tap btn_pause", "tap btn_inputmode3", "tap btn_resume", "wait 3", "show");
        Assert.Equal(eInputMode.accelerateAutomatic, Configuration.Instance.getInputMode().accelerateMode);
        Assert.Contains("area_turn_left", buttons(paused));
        Assert.DoesNotContain("btn_accelerate", buttons(paused));
        speed = kph;
        x = bike.transform.position.x;
        // With automatic acceleration, holding the right turn area alone must both raise the speed
        // and move the bike right. The brake button still slows it.
        PlayerRun.run("hold area_turn_right 1");
        Assert.True(kph > speed);
        Assert.True(bike.transform.position.x > x + 1);
        speed = kph;
        PlayerRun.run("hold btn_brake 1");
        Assert.True(kph < speed);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // En doble sentido cuenta la distancia por la mano contraria; de noche la moto lleva el faro
    [Fact]
    public void TwoWayCountsOppositeLaneDistanceAndNightLightsTheBike()
    {
        Assert.Contains("scene SceneInGameNight", ride("btn_twoway", "btn_night"));
        play();
        Assert.True(bike.GetComponent<CarController>().frontLights[0].enabled);
        // At night the bike's first front light is on, and the sun's red channel is 0.23, checked
        // to 2 decimals.
        Assert.Equal(0.23f, GameObject.Find("SunLight").light.color.r, 2);

        PlayerRun.run("hold btn_accelerate 3");
        // The opposite-lane distance stays 0 in the bike's own lane. One second left of 40% of the
        // road width must add more than 20 to it.
        Assert.Equal(0f, game.getOppositeDistance());
        PlayerRun.run("hold btn_accelerate,btn_left 1", "hold btn_accelerate 1");
        Assert.True(bike.transform.position.x < RidePrefabs.AnchoRoad * 0.4f);
        Assert.True(game.getOppositeDistance() > 20);
        Assert.True(number(PlayerRun.run("show"), "LabelOppositeDistance") > 0);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Trafico: el adelantamiento cuenta rapido y una sola vez; la bocina corre al auto de adelante
    [Fact]
    public void OvertakeCountsOnceAboveTheMinimumSpeedAndHornGivesWay()
    {
        ride("btn_oneway");
        play();
        // A 20 km/h el auto que queda atras no cuenta
        IACarController slow = place(5, 3);
        PlayerRun.run("wait 0.1");
        slow.transform.position = bike.transform.position + new Vector3(3, 0, -5);
        PlayerRun.run("wait 0.5");
        Assert.True(kph < game.getMinVelocityOverTake());
        Assert.Equal(0, game.getOverTakes());
        // The car is deactivated so it plays no part in the rest of the test.
        slow.setIsActive(false);

        PlayerRun.run("hold btn_accelerate 3");
        Assert.True(kph > game.getMinVelocityOverTake());
        // A car 18 ahead sits in the bike's path. The horn must move it more than 1.4 sideways, so
        // the bike passes it with no collision and full health, and the pass counts as one
        // overtake.
        IACarController car = place(18);
        PlayerRun.run("tap btn_horn");
        Assert.True(Mathf.Abs(car.transform.position.x - bike.transform.position.x) > 1.4f);
        Assert.True(car.transform.position.z < bike.transform.position.z);
        Assert.False(car.getPlayerCarCollision());
        Assert.Equal(100f, game.getHealth());
        Assert.Equal(1, game.getOverTakes());
        Assert.Equal(1, int.Parse(label(PlayerRun.run("show"), "LabelOverTakes")));

        // El mismo auto otra vez adelante y pasado: no vuelve a contar
        car.transform.position = bike.transform.position + new Vector3(3, 0, 10);
        PlayerRun.run("wait 1");
        Assert.True(car.transform.position.z < bike.transform.position.z);
        Assert.Equal(1, game.getOverTakes());
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Choques: abajo de 100 km/h quitan vida; arriba el conductor sale volando, el cristal se rompe y la carrera termina
    [Fact]
    public void CrashesTakeHealthAndAboveHundredThrowTheRider()
    {
        ride("btn_oneway");
        play();
        // Under 100 km/h, hitting a car 6 ahead takes 0.1 to 10 health. The ride goes on and the
        // rider's hip keeps its parent.
        PlayerRun.run("hold btn_accelerate 2");
        Assert.True(kph < 100);
        IACarController slow = place(6);
        PlayerRun.run("wait 1");
        Assert.True(slow.getCollision() && slow.getPlayerCarCollision());
        Assert.InRange(game.getHealth(), 90, 99.9f);
        Assert.Equal(eGameState.play, game.getGameState());
        Transform hip = GameObject.FindWithTag("Conductor").GetComponentsInChildren<Transform>().First(t => t.name == "hip");
        Assert.NotNull(hip.parent);

        // Throttle in half-second steps until over 110, giving up after 20 tries (10 seconds at
        // most). The next assert fails if the speed never got there.
        for (int i = 0; i < 20 && kph < 110; i++)
            PlayerRun.run("hold btn_accelerate 0.5");
        Assert.True(kph > 110);
        Assert.Null(GameObject.Find("CrashGlass"));
        // The crash above 110 prints the incremental achievement and sets ChocolaMoto. It detaches
        // the hip and throws it more than 10 ahead of the bike. It also creates CrashGlass, sets
        // LightCrash, drops health to 0 and ends the ride.
        place(20);
        string crash = PlayerRun.run("hold btn_accelerate 1");
        Assert.Contains("BxAds GPUnlockIncrementalAchievement YOUR_ACHIEVEMENT_ID 1", crash);
        Assert.True(bike.GetComponent<CarController>().ChocolaMoto);
        Assert.Null(hip.parent);
        Assert.True(hip.position.z > bike.transform.position.z + 10);
        Assert.NotNull(GameObject.Find("CrashGlass"));
        Assert.True(bike.GetComponent<CarController>().LightCrash);
        Assert.Equal(0f, game.getHealth());
        Assert.Equal(eGameState.end, game.getGameState());
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // A fondo se llega al primer checkpoint a tiempo: suma tiempo y puntaje; el camino sigue tramo tras tramo
    [Fact]
    public void FullThrottleReachesTheCheckpointThatAddsTimeAndScoreAndTheRoadGoesOn()
    {
        ride("btn_oneway");
        play();
        eRoadType firstRoad = game.getRoadType();
        float timer = 0, score = 0;
        string passing = "";
        // At most 75 one-second steps, stopping at the first checkpoint. timer and score are read
        // before each step, so after the loop they hold the values from just before the step that
        // crossed it.
        for (int i = 0; i < 75 && game.getCheckPointCount() == 0; i++)
        {
            timer = game.getTimer();
            score = game.getScore();
            passing = PlayerRun.run("hold btn_accelerate 1");
        }
        Assert.Equal(1, game.getCheckPointCount());
        // A timer over 1 shows the checkpoint came before time ran out. Crossing must lift the
        // timer over 70 and add more than ScoreCheckpoint to the score. getCheckPointDistance then
        // reads 8000.
        Assert.True(timer > 1);
        Assert.Contains("BxAds GPUnlockAchievement YOUR_ACHIEVEMENT_ID_CHECKPOINT_1", passing);
        Assert.True(game.getTimer() > 70 && game.getTimer() > timer);
        Assert.True(game.getScore() - score > game.ScoreCheckpoint);
        Assert.Equal(8000f, game.getCheckPointDistance());
        Assert.True(number(PlayerRun.run("show"), "LabelTimer") > 70);

        // Tramos de 300 m puestos uno tras otro; uno solo espera adelante; el tipo de camino cambio
        Transform roads = GameObject.Find("Roads").transform;
        // Counts the road pieces directly under Roads. 4000 / LargoTramo is integer division: if
        // the piece is 300 long, at least 13 pieces are needed.
        Assert.True(System.Array.FindAll(GameObject.FindGameObjectsWithTag("Road"), r => r.transform.parent == roads).Length >= 4000 / RidePrefabs.LargoTramo);
        GameObject[] limits = GameObject.FindGameObjectsWithTag("frontLimit");
        // Exactly one frontLimit exists, and it lies ahead of the bike by no more than one piece
        // length.
        Assert.Single(limits);
        Assert.True(limits[0].transform.position.z > bike.transform.position.z);
        Assert.True(limits[0].transform.position.z <= bike.transform.position.z + RidePrefabs.LargoTramo);
        Assert.NotEqual(firstRoad, game.getRoadType());
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Carrera contra la moto rival: la distancia a ella, sin reloj; gana o pierde en el checkpoint de 8000
    [Fact]
    public void RaceShowsTheRivalAndEndsWithWinOrLoseAtTheCheckpoint()
    {
        ride("btn_race");
        play();
        string racing = PlayerRun.run("hold btn_accelerate 3", "show");
        GameObject rival = GameObject.FindWithTag("IACarRace");
        // After 3 seconds the rival is beyond z 60. A race shows no timer. LabelDistancia is the
        // gap to the rival and LabelDistance is the race distance in thousands, both formatted n1.
        Assert.True(rival.transform.position.z > 60);
        Assert.DoesNotContain("LabelTimer", racing);
        Assert.Equal(game.getIACarDistance().ToString("n1"), label(racing, "LabelDistancia"));
        Assert.Equal((game.getRaceDistance() / 1000f).ToString("n1"), label(racing, "LabelDistance"));

        // Adelante de la rival al llegar: gana
        bike.transform.position = new Vector3(bike.transform.position.x, bike.transform.position.y, 7950);
        PlayerRun.run("hold btn_accelerate 2");
        Assert.True(game.getPlayerWinRace());
        Assert.Equal(eGameState.end, game.getGameState());
        string win = PlayerRun.run("wait 5", "show");
        Assert.Contains("BxAds OnWin", win);
        Assert.Equal("You Win", label(win, "LabelGameOver"));
        // After the 5-second wait the end screen shows half of ScoreWinRace as checkpoint money.
        Assert.Equal((game.ScoreWinRace * 0.5f).ToString("n0"), label(win, "MoneyLabelCheckpoints"));

        // Detras de la rival: pierde
        PlayerRun.run("tap btn_restart", "wait 3", "hold btn_accelerate 2");
        rival = GameObject.FindWithTag("IACarRace");
        // After the restart the rival is placed at 7990, ahead of the bike at 7950. The rival
        // crosses first: the race is lost and the checkpoint money is 0.
        rival.transform.position = new Vector3(rival.transform.position.x, rival.transform.position.y, 7990);
        bike.transform.position = new Vector3(bike.transform.position.x, bike.transform.position.y, 7950);
        PlayerRun.run("hold btn_accelerate 2");
        Assert.False(game.getPlayerWinRace());
        string lose = PlayerRun.run("wait 5", "show");
        Assert.Equal("You Lose", label(lose, "LabelGameOver"));
        Assert.Equal("0", label(lose, "MoneyLabelCheckpoints"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Pausa con btn_pause o Escape; seguir (cuenta otra vez), reiniciar y menu guardan las monedas
    [Fact]
    public void PauseResumesRestartsAndGoesToTheMenuSavingCoins()
    {
        ride("btn_oneway");
        play();
        PlayerRun.run("hold btn_accelerate 2");
        string paused = PlayerRun.run("tap btn_pause", "show");
        Assert.Equal(eGameState.pause, game.getGameState());
        foreach (string button in new[] { "btn_resume", "btn_restart", "btn_mainmenu" })
            Assert.Contains(button, buttons(paused));
        Assert.DoesNotContain("btn_accelerate", buttons(paused));
        // Pause silences the listener and offers resume, restart and menu. Over 2 seconds the bike
        // moves less than 0.01 in z.
        Assert.Contains("sound: listener 0", paused);
        float z = bike.transform.position.z;
        PlayerRun.run("wait 2");
        Assert.True(bike.transform.position.z - z < 0.01f);

        string resumed = PlayerRun.run("tap btn_resume", "show");
        // Resume goes to begin with a new count, not straight to play.
        Assert.Equal(eGameState.begin, game.getGameState());
        Assert.Contains(": sprite count_", resumed);
        PlayerRun.run("wait 3");
        Assert.Equal(eGameState.play, game.getGameState());

        // Escape toggles pause. Leaving the pause this way also needs the 3-second count.
        PlayerRun.run("key Escape");
        Assert.Equal(eGameState.pause, game.getGameState());
        PlayerRun.run("key Escape", "wait 3");
        Assert.Equal(eGameState.play, game.getGameState());

        // Reiniciar: guarda las monedas de lo corrido y empieza de cero, sin tutorial
        PlayerRun.run("tap btn_pause");
        // The score is read while paused. Restart reports OnLose True and adds floor(score × 0.5)
        // to a stock that was 0 at boot. It sets the distance to 0, puts the bike at z 50 and
        // skips the tutorial.
        float score = game.getScore();
        string restart = PlayerRun.run("tap btn_restart", "show");
        Assert.Contains("BxAds OnLose True", restart);
        Assert.Equal(Mathf.Floor(score * 0.5f), coins, 0);
        Assert.Equal(eGameState.begin, game.getGameState());
        Assert.Equal(0f, game.getDistance());
        Assert.Equal(50f, bike.transform.position.z, 1);
        Assert.DoesNotContain("Sprite_Tutorial", restart);

        PlayerRun.run("wait 3", "hold btn_accelerate 2", "tap btn_pause");
        // Expected coins after the menu: the stock now plus this ride's half score, floored.
        // LabelMoney on car selection shows the same value formatted n0.
        float saved = coins + Mathf.Floor(game.getScore() * 0.5f);
        string menu = PlayerRun.run("tap btn_mainmenu", "show");
        Assert.Contains("scene SceneCarSelection", menu);
        Assert.Equal(saved, coins, 0);
        Assert.Equal(saved.ToString("n0"), label(menu, "LabelMoney"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Se acaba el tiempo; cada parte del puntaje, el total, las monedas y los puntajes al SDK
    [Fact]
    public void TimeOutEndsTheRideWithScorePartsCoinsAndLeaderboards()
    {
        ride("btn_oneway");
        play();
        // 20 seconds of throttle, 10 of braking and 46 of waiting, 76 seconds in all, with no
        // checkpoint reached: the timer runs out and the ride ends.
        PlayerRun.run("hold btn_accelerate 20", "hold btn_brake 10", "wait 46");
        Assert.Equal(eGameState.end, game.getGameState());
        Assert.True(game.getOverTakes() > 0 && game.getTotalHighSpeedTime() > 0);
        float score = game.getScore();
        string end = PlayerRun.run("wait 5", "show");
        Assert.Equal("Game Over", label(end, "LabelGameOver"));
        // Traced with a score of 12000 and a distance of 2400: "score 12,000", "total 6,000", "2.4
        // Km", and distance money "1,200". Coins rise by floor(6000), which is 6000.
        Assert.Equal("score " + score.ToString("n0"), label(end, "LabelScore"));
        Assert.Equal("total " + (score * 0.5f).ToString("n0"), label(end, "LabelMoney"));
        Assert.Equal((game.getDistance() / 1000f).ToString("n1") + " Km", label(end, "InfoLabelDistance"));
        Assert.Equal((game.getDistance() * 0.5f).ToString("n0"), label(end, "MoneyLabelDistance"));
        Assert.Equal("0", label(end, "InfoLabelCheckpoints"));
        Assert.Equal(game.getOverTakes().ToString("n0"), label(end, "InfoLabelOverTakes"));
        Assert.Equal((game.getTotalHighSpeedTime() * game.ScoreHighSpeedTime * game.getCoeficienteMoney()).ToString("n0"), label(end, "MoneyLabelHighSpeedTime"));
        // At timeout both leaderboards get rounded values, and OnLose is False where a restart
        // gave True.
        Assert.Contains("BxAds GPGReportScore " + Mathf.RoundToInt(score) + " YOUR_LEADERBOARD_ID_SCORE", end);
        Assert.Contains("BxAds GPGReportScore " + Mathf.RoundToInt(game.getDistance()) + " YOUR_LEADERBOARD_ID_DISTANCE", end);
        Assert.Contains("BxAds OnLose False", end);
        Assert.Equal(Mathf.Floor(score * 0.5f), coins, 0);
        // The end screen offers exactly restart, menu and remove-ads, in that order.
        Assert.Equal(new[] { "btn_restart", "btn_mainmenu", "btn_removeads" }, buttons(end));

        // Remove-ads goes through Billing, and with no payment it prints "unpaid".
        Assert.Contains("Billing purchase removeads unpaid", PlayerRun.run("tap btn_removeads"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }
}
