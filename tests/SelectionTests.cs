// Pruebas de las pantallas de seleccion: moto, tienda, conductor, modo, dia o noche y controles.
using System;
using System.Linq;
using System.Reflection;
using Market;
using UnityEngine;
using Xunit;

public class SelectionTests
{
    private static string money(float coins)
    {
        // The trailing newline makes the match exact. Without it, money(15000) would also match a
        // label of 15,000,000.
        return "LabelMoney: " + coins.ToString("n0") + "\n";
    }

    // Los botones que un toque alcanza en el ultimo 'show'
    private static string[] buttons(string shown)
    {
        string line = shown.Split('\n').Last(l => l.StartsWith("buttons: "));
        // This parses like RideTests.buttons: the last 'show' wins and an empty list gives an
        // empty array.
        return line.Substring("buttons: ".Length).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
    }

    private static void give(float coins)
    {
        // Coins go straight into the store, bypassing every screen.
        Store.Instance.Give(Store.Instance.FindCoin(), coins);
    }

    // Un toque que se corre un poco sin salir del boton antes de soltarlo; devuelve lo impreso
    private static string slide(string name)
    {
        // The length is taken first, so only what the slide prints is returned.
        int from = PlayerRun.all().Length;
        Vector3 p = Commands.guiCamera().WorldToScreenPoint(GameObject.Find(name).transform.position);
        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
        {
            // The touch begins on the button's centre, and Moved and Ended come 3 px to the right,
            // so the button must reach past that.
            Input.setTouches(new Touch(0, new Vector2(phase == TouchPhase.Began ? p.x : p.x + 3, p.y), phase));
            // One frame runs per phase, so the game sees each phase once.
            Player.frame();
        }
        // This stub keeps the last touches until they are replaced, so they are cleared before
        // later frames.
        Input.setTouches();
        // One more second runs, so what the release causes is in the returned text.
        PlayerRun.run("wait 1");
        return PlayerRun.all().Substring(from);
    }

    // La pantalla de motos muestra el dinero y la primera moto, propia; siete motos en rueda
    [Fact]
    public void BikeSelectionShowsMoneyAndOwnedBikeAndWrapsAround()
    {
        string first = PlayerRun.start("tap btn_play", "show");
        Assert.Contains("scene SceneCarSelection", first);
        // A fresh save starts with 0 coins and owns the first bike, in its blue paint.
        Assert.Contains(money(0), first);
        Assert.Contains("bike: CarXV750(Clone) paint XV750_Azul", first);
        Assert.Contains("btn_play", buttons(first));
        Assert.DoesNotContain("Ob_buy", first);

        // Seven nextcar taps come back to the first bike, so there are seven bikes.
        string seven = PlayerRun.run("tap btn_nextcar", "tap btn_nextcar", "tap btn_nextcar", "tap btn_nextcar",
            "tap btn_nextcar", "tap btn_nextcar", "tap btn_nextcar", "show");
        Assert.Contains("bike: CarXV750(Clone)", seven);

        // Hacia atras, de la primera a la ultima: ajena, con su precio y sin jugar ni comprar (no alcanza)
        string last = PlayerRun.run("tap btn_prevcar", "show");
        Assert.Contains("bike: CarDucati1199(Clone) paint Ducati1199_Azul", last);
        Assert.Contains("Ob_buy: sprite Ob_buy", last);
        Assert.Contains("LabelCarPrice: " + 100000f.ToString("n0"), last);
        Assert.DoesNotContain("btn_play", buttons(last));
        Assert.DoesNotContain("btn_buy", buttons(last));
        // Tapping a button that is not on offer prints "no <name>" instead of acting.
        Assert.Contains("no btn_play", PlayerRun.run("tap btn_play"));

        Assert.Contains("scene SceneMainMenu", PlayerRun.run("tap btn_back"));
        // Escape on the bike screen leads back, like btn_back.
        Assert.Contains("scene SceneMainMenu", PlayerRun.run("tap btn_play", "key Escape"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Comprar una moto: solo con las monedas y diciendo que si; el dialogo tapa la pantalla
    [Fact]
    public void BuyingABikeNeedsTheCoinsAndAYes()
    {
        PlayerRun.start();
        // 9999 is one coin short of the XR600r, whose price works out below as 15000 − 5000 =
        // 10000.
        give(9999);
        // With too few coins, buy is not offered at all.
        Assert.Contains("no btn_buy", PlayerRun.run("tap btn_play", "tap btn_nextcar", "tap btn_buy"));

        give(5001);
        string dialog = PlayerRun.run("tap btn_back", "tap btn_play", "tap btn_nextcar", "tap btn_buy", "show");
        // While the dialog is open, only its panel and its two buttons take taps.
        Assert.Equal(new[] { "Panel_Confirm", "btn_confirm_yes", "btn_confirm_no" }, buttons(dialog));

        string no = PlayerRun.run("tap btn_confirm_no", "show");
        Assert.Contains(money(15000), no);
        Assert.Contains("Ob_buy", no);
        Assert.Contains("btn_buy", buttons(no));
        // No leaves the coins as they were and the bike unbought, with buy still offered.
        Assert.Equal(0, Store.Instance.FindCarTicket(ePlayerCarType.CarXR600r).Quantity);

        string yes = PlayerRun.run("tap btn_buy", "tap btn_confirm_yes", "show");
        // Yes takes 10000 coins, records the purchase with BxAds and offers play.
        Assert.Contains("BxAds SaveEvent CarSelection CompraMoto CarXR600r CarXR600r", yes);
        Assert.Contains(money(5000), yes);
        Assert.DoesNotContain("Ob_buy", yes);
        Assert.Contains("btn_play", buttons(yes));
        Assert.DoesNotContain("Panel_Confirm", yes);
        Assert.Equal(1, Store.Instance.FindCarTicket(ePlayerCarType.CarXR600r).Quantity);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Mejoras del motor: cada nivel sube la barra y el precio; en el nivel 3 el boton se va
    [Fact]
    public void EngineUpgradeGoesUpToTheTopLevel()
    {
        PlayerRun.start();
        give(14000);
        string shown = PlayerRun.run("tap btn_play", "show");
        // 2000 + 4000 + 8000 = 14000, so the coins end at 0 after level 3.
        float[] prices = { 2000, 4000, 8000 };
        float coins = 14000;
        for (int level = 0; level < 3; level++)
        {
            Assert.Contains("LabelUpgradeEnginePrice: " + prices[level].ToString("n0") + "\n", shown);
            Assert.Contains("btn_buyupgradeEngine", buttons(shown));
            // La barra del nivel pasa a donde marcaba la del siguiente
            float bar = GameObject.Find("EngineLevel").transform.localScale.x;
            float next = GameObject.Find("EngineNextLevel").transform.localScale.x;
            Assert.True(next > bar);
            shown = PlayerRun.run("tap btn_buyupgradeEngine", "tap btn_confirm_yes", "show");
            coins -= prices[level];
            Assert.Contains(money(coins), shown);
            // The bar must reach the old next-level scale to three decimal places.
            Assert.Equal(next, GameObject.Find("EngineLevel").transform.localScale.x, 3);
        }
        // At the top level the price label is empty and the button is gone.
        Assert.Contains("LabelUpgradeEnginePrice: \n", shown);
        Assert.DoesNotContain("btn_buyupgradeEngine", buttons(shown));
        Assert.Equal(3, Store.Instance.FindUpgradeTicket(ePlayerCarType.CarXV750, eUpgradeType.Engine).upgradeLevel);
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // La pintura cambia dentro de las tres de la moto y queda guardada
    [Fact]
    public void PaintStaysWithinTheBikesPaintsAndIsKept()
    {
        // prevColor on the first paint keeps it: paints do not wrap, unlike bikes.
        Assert.Contains("paint XV750_Azul", PlayerRun.start("tap btn_play", "tap btn_prevColor", "show"));
        Assert.Contains("paint XV750_Rojo", PlayerRun.run("tap btn_nextColor", "show"));
        // Two nextColor taps from red go to black, and the second stays on black, which is index
        // 2.
        Assert.Contains("paint XV750_Negro", PlayerRun.run("tap btn_nextColor", "tap btn_nextColor", "show"));
        Assert.Equal(2, Configuration.Instance.getPlayerCarColor(ePlayerCarType.CarXV750));
        // The paint survives leaving the screen and coming back.
        Assert.Contains("paint XV750_Negro", PlayerRun.run("tap btn_back", "tap btn_play", "show"));
        Assert.Contains("paint XV750_Rojo", PlayerRun.run("tap btn_prevColor", "show"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Las ofertas: desbloquear todo en la segunda visita a las motos y luego cada cinco; la version completa
    // en la primera visita a los conductores y luego cada ocho. El jugador contesta: no compra nada; si compra
    // por Billing (sin pago las motos siguen cerradas) o abre la pagina de la version completa
    [Fact]
    public void OffersComeByTheCountersAndThePlayerAnswers()
    {
        // The first bike visit brings no offer, so "answer yes" prints "no question".
        string visits = PlayerRun.start("tap btn_play", "tap btn_back", "answer yes");
        Assert.DoesNotContain("Prompt", visits);
        Assert.Contains("no question", visits);
        // The second bike visit brings the Unlock All offer, and answering no calls no Billing.
        visits = PlayerRun.run("tap btn_play", "answer no");
        Assert.Contains("BxAds Prompt Unlock All Would you like to unlock all items?", visits);
        Assert.DoesNotContain("no question", visits);
        Assert.DoesNotContain("Billing", visits);
        // The first rider visit brings the full version offer, and yes opens its store page.
        visits = PlayerRun.run("tap btn_play", "answer yes");
        Assert.Contains("BxAds Prompt Race the Traffic Moto FULL", visits);
        Assert.Contains("open url https://play.google.com/store/apps/details?id=com.example.racethetrafficmotofull", visits);
        // Four round trips cover bike visits 3 to 6 and rider visits 2 to 5, none of them due an
        // offer.
        for (int visit = 3; visit <= 6; visit++)
            Assert.DoesNotContain("Prompt", PlayerRun.run("tap btn_back", "tap btn_play"));
        // Bike visit 7 = 2 + 5 brings Unlock All again. The next rider offer would come at visit 1
        // + 8 = 9.
        visits = PlayerRun.run("tap btn_back", "answer yes");
        Assert.Contains("Prompt Unlock All", visits);
        // Billing is unpaid by default, so the purchase fails and the next bike stays locked.
        Assert.Contains("Billing purchase unlockall unpaid", visits);
        Assert.Equal(0, Store.Instance.FindTicket("unlockall").Quantity);
        Assert.DoesNotContain("btn_play", buttons(PlayerRun.run("tap btn_nextcar", "show")));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // La tienda vende con dinero real, por Billing: sin pago nada cambia; restaurar, version completa, atras
    [Fact]
    public void StoreSellsThroughBillingOnlyAndGoesBack()
    {
        PlayerRun.start();
        give(1234);
        // This is the full button list, in screen order.
        string[] all = { "btn_back", "btn_buy1", "btn_buy2", "btn_buy3", "btn_buy4", "btn_remove_ads", "btn_unlock_all",
            "btn_fullVersion", "btn_restoreTransactions" };
        string shown = PlayerRun.run("tap btn_play", "tap btn_store", "show");
        Assert.Contains("scene SceneStore", shown);
        Assert.Contains(money(1234), shown);
        Assert.Equal(all, buttons(shown));

        // Each Billing purchase fails unpaid, and the coins and buttons stay as they were.
        shown = PlayerRun.run("tap btn_buy1", "tap btn_remove_ads", "tap btn_unlock_all", "tap btn_restoreTransactions",
            "tap btn_fullVersion", "show");
        Assert.Contains("Billing purchase coins1 unpaid", shown);
        Assert.Contains("Billing purchase removeads unpaid", shown);
        Assert.Contains("Billing purchase unlockall unpaid", shown);
        Assert.Contains("Billing restoreTransactions nothing", shown);
        Assert.Contains("open url https://play.google.com/store/apps/details?id=com.quaroteclimited.racethetrafficmotofull", shown);
        Assert.Contains(money(1234), shown);
        Assert.Equal(all, buttons(shown));

        Assert.Contains(money(1234), PlayerRun.run("tap btn_back", "show"));
        // Escape on the store leads back to the bike screen.
        Assert.Contains("scene SceneCarSelection", PlayerRun.run("tap btn_store", "key Escape"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Con el pago aceptado: el paquete suma monedas; desbloquear todo quita sus ofertas y da todas las motos
    [Fact]
    public void StorePaidPurchasesReachTheScreens()
    {
        PlayerRun.start();
        // PlayerRun.start does not reset Billing, so the finally puts it back to unpaid even if an
        // assert fails.
        Billing.setPaid(true);
        try
        {
            // From 0 coins, btn_buy2 adds 125000.
            Assert.Contains(money(125000), PlayerRun.run("tap btn_play", "tap btn_store", "tap btn_buy2", "show"));
            string shown = PlayerRun.run("tap btn_unlock_all", "show");
            // After unlock all, its own button, remove ads and full version leave the store.
            Assert.Equal(new[] { "btn_back", "btn_buy1", "btn_buy2", "btn_buy3", "btn_buy4", "btn_restoreTransactions" }, buttons(shown));
            shown = PlayerRun.run("tap btn_back", "tap btn_prevcar", "show");
            // prevcar reaches the last bike, which is now playable.
            Assert.Contains("bike: CarDucati1199(Clone)", shown);
            Assert.Contains("btn_play", buttons(shown));
        }
        finally
        {
            Billing.setPaid(false);
        }
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Jugar en las motos guarda la moto propia; tres conductores sentados en ella, en rueda; jugar guarda el conductor
    [Fact]
    public void RiderSelectionChangesTheRiderAndPlaySavesIt()
    {
        PlayerRun.start();
        give(10000);
        // 10000 coins are exactly the XR600r price, and the bike is bought outside the screens.
        Store.Instance.buyCar(Store.Instance.FindCarTicket(ePlayerCarType.CarXR600r));
        string shown = PlayerRun.run("tap btn_play", "tap btn_nextcar", "tap btn_play", "show");
        Assert.Contains("scene SceneConductorSelection", shown);
        Assert.Contains("bike: CarXR600r(Clone)", shown);
        Assert.Equal(ePlayerCarType.CarXR600r, Configuration.Instance.getPlayerCarType());
        // The second bike is index 1.
        Assert.Equal(1, Configuration.Instance.getIndexCarSelect());
        Assert.Contains("rider: BikerMale(Clone)", shown);
        Assert.Contains("rider: FatMale(Clone)", PlayerRun.run("tap btn_nextcar", "show"));
        shown = PlayerRun.run("tap btn_prevcar", "tap btn_prevcar", "show");
        // Two prevcar taps from FatMale go to BikerMale, then wrap to SexyGirl, the third rider.
        Assert.Contains("rider: SexyGirl(Clone)", shown);
        Assert.Single(shown.Split('\n'), l => l.StartsWith("rider: "));
        // La cintura del conductor en la mancuerna de la moto
        Assert.True(Vector3.Distance(GameObject.Find("ManoPoint").transform.position, GameObject.Find("MancuernaPoint").transform.position) < 0.01f);

        Assert.Contains("scene SceneModeSelection", PlayerRun.run("tap btn_play"));
        Assert.Equal(ePlayerConductorType.SexyGirl, Configuration.Instance.getPlayerConductorType());
        // Al abrir el juego otra vez, el conductor guardado sigue elegido
        typeof(Configuration).GetField("g_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // This is read from a new Configuration built after the old one was dropped, so the rider
        // comes from the save.
        Assert.Equal(ePlayerConductorType.SexyGirl, Configuration.Instance.getPlayerConductorType());
        Assert.Contains("rider: SexyGirl(Clone)", PlayerRun.run("tap btn_back", "show"));
        Assert.Contains("scene SceneCarSelection", PlayerRun.run("tap btn_back"));
        // Escape on the rider screen goes back, like btn_back.
        Assert.Contains("scene SceneCarSelection", PlayerRun.run("tap btn_play", "key Escape"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // El boton del modo, tocado o con el dedo corrido sobre el, deja el modo en Configuration
    [Fact]
    public void ModeSelectionKeepsTheChosenMode()
    {
        string shown = PlayerRun.start("tap btn_play", "tap btn_play", "tap btn_play", "show");
        // These are the exact buttons, in screen order.
        Assert.Equal(new[] { "btn_back", "btn_oneway", "btn_twoway", "btn_race" }, buttons(shown));
        foreach (eGameMode mode in new[] { eGameMode.OneWay, eGameMode.TwoWay, eGameMode.Race })
        {
            // Button names are btn_ plus the lower-cased mode name, e.g. TwoWay gives btn_twoway.
            Assert.Contains("scene SceneTimeSelection", PlayerRun.run("tap btn_" + mode.ToString().ToLower()));
            Assert.Equal(mode, Configuration.Instance.getGameMode());
            // Race leaves by Escape and the others by btn_back, so both ways out are covered.
            Assert.Contains("scene SceneModeSelection", PlayerRun.run(mode == eGameMode.Race ? "key Escape" : "tap btn_back"));
        }
        // A touch that moves 3 px before release must still count as a tap.
        shown = slide("btn_twoway");
        Assert.Contains("scene SceneTimeSelection", shown);
        Assert.DoesNotContain("exception", shown);
        Assert.Contains("scene SceneModeSelection", PlayerRun.run("tap btn_back"));
        Assert.Contains("scene SceneConductorSelection", PlayerRun.run("tap btn_back"));
        // Escape on the mode screen goes back to the riders, like btn_back.
        Assert.Contains("scene SceneConductorSelection", PlayerRun.run("tap btn_play", "key Escape"));
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // La primera vez, dia o noche lleva a elegir los controles; jugar abre la carrera de esa hora
    [Fact]
    public void TimeThenInputSelectionTheFirstTime()
    {
        string shown = PlayerRun.start("tap btn_play", "tap btn_play", "tap btn_play", "tap btn_oneway", "tap btn_day", "show");
        Assert.Contains("BxAds SaveEvent TimeSelection SelectionMode OneWay-DAY OneWay-DAY", shown);
        Assert.Contains("scene SceneInputSelection", shown);
        Assert.Contains("InputMode2_On: sprite InputMode2_On", shown);       // el modo de botones, el de siempre
        // Only the chosen mode is lit.
        Assert.DoesNotContain("InputMode1_On", shown);

        shown = PlayerRun.run("tap btn_inputmode1", "show");
        Assert.Contains("InputMode1_On: sprite InputMode1_On", shown);
        Assert.DoesNotContain("InputMode2_On", shown);
        // In mode 1, tilting turns and the touch areas accelerate.
        Assert.Equal(eInputMode.turnAccelerometer, Configuration.Instance.getInputMode().turnMode);
        Assert.Equal(eInputMode.accelerateTouchArea, Configuration.Instance.getInputMode().accelerateMode);

        // Sin jugar, la eleccion de controles vuelve a salir; ahora de noche
        Assert.Contains("scene SceneTimeSelection", PlayerRun.run("tap btn_back"));
        // Without playing, the control choice is not marked as seen, so it comes back, now from
        // night.
        Assert.Contains("scene SceneInputSelection", PlayerRun.run("tap btn_night"));
        Assert.Contains("scene SceneTimeSelection", PlayerRun.run("key Escape"));
        Assert.Contains("scene SceneModeSelection", PlayerRun.run("tap btn_back"));
        // The flag stays false through back and Escape. Play on the control screen sets it.
        Assert.False(Configuration.Instance.getInputSelectionShowed());
        Assert.Contains("scene SceneInGameNight", PlayerRun.run("tap btn_race", "tap btn_night", "tap btn_play"));
        Assert.True(Configuration.Instance.getInputSelectionShowed());
        Assert.DoesNotContain("exception", PlayerRun.all());
    }

    // Ya elegidos los controles, dia o noche abre la carrera directamente (aunque el dedo se corra sobre el boton)
    [Fact]
    public void AfterTheInputSelectionTimeOpensTheRide()
    {
        PlayerRun.start();
        Configuration.Instance.setInputSelectionShowed();       // como lo deja el boton de jugar de los controles
        string shown = PlayerRun.run("tap btn_play", "tap btn_play", "tap btn_play", "tap btn_twoway") + slide("btn_day");
        // The newline keeps SceneInGameNight from matching.
        Assert.Contains("scene SceneInGame\n", shown);
        Assert.DoesNotContain("SceneInputSelection", shown);
        // Day was chosen, so night mode is off.
        Assert.False(Configuration.Instance.getNightMode());
        Assert.DoesNotContain("exception", PlayerRun.all());
    }
}
