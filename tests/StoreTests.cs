using Market;
using Xunit;

// Las reglas de la tienda, como las usan las pantallas (GuiCarSelection, GuiStore, GuiUnlockAll)
public class StoreTests
{
    private static Store store { get { return Store.Instance; } }
    private static float coins { get { return Store.Instance.FindCoin().Stock; } }

    [Fact]
    public void BuyCarOnlyWithEnoughCoinsAndOnce()
    {
        Configuration.Instance.resetGame();
        Assert.True(store.FindCarTicket(ePlayerCarType.CarXV750).IsBought());
        TicketCar bike = store.FindCarTicket(ePlayerCarType.CarXR600r);
        Assert.False(bike.IsBought());
        Assert.Equal(0f, coins);

        store.Give(store.FindCoin(), bike.getPrice - 1);
        store.buyCar(bike);
        Assert.Equal(0, bike.Quantity);
        Assert.Equal(bike.getPrice - 1, coins);

        store.Give(store.FindCoin(), 1 + 5000);
        store.buyCar(bike);
        Assert.Equal(1, bike.Quantity);
        Assert.Equal(5000f, coins);

        store.buyCar(bike);
        Assert.Equal(1, bike.Quantity);
        Assert.Equal(5000f, coins);

        // Los precios suben con el orden de las motos
        for (int i = 2; i < (int)ePlayerCarType.MaxCars; i++)
            Assert.True(store.FindCarTicket((ePlayerCarType)i).getPrice > store.FindCarTicket((ePlayerCarType)(i - 1)).getPrice);
    }

    [Fact]
    public void UpgradeUpToTopLevelAndNoFurther()
    {
        Configuration.Instance.resetGame();
        TicketCarUpgrade engine = store.FindUpgradeTicket(ePlayerCarType.CarXV750, eUpgradeType.Engine);
        Assert.Equal(0, engine.upgradeLevel);

        float firstPrice = engine.actualPrice;
        store.buyCarUpgrade(engine);
        Assert.Equal(0, engine.upgradeLevel);
        Assert.Equal(0f, coins);

        store.Give(store.FindCoin(), 100000);
        float expected = 100000;
        for (int level = 1; level <= Common.cMaxUpgrade; level++)
        {
            expected -= engine.actualPrice;
            store.buyCarUpgrade(engine);
            Assert.Equal(level, engine.upgradeLevel);
            Assert.Equal(expected, coins);
        }
        Assert.True(engine.actualPrice == 0 && firstPrice > 0);

        store.buyCarUpgrade(engine);
        Assert.Equal(Common.cMaxUpgrade, engine.upgradeLevel);
        Assert.Equal(expected, coins);
        Assert.Equal(0, store.FindUpgradeTicket(ePlayerCarType.CarXV750, eUpgradeType.Brake).upgradeLevel);
        Assert.Equal(0, store.FindUpgradeTicket(ePlayerCarType.CarXR600r, eUpgradeType.Engine).upgradeLevel);
    }

    [Fact]
    public void RealMoneyPurchasesOnlyWhenPaid()
    {
        Configuration.Instance.resetGame();
        int calls = 0;
        TransactionHandler handler = null;
        handler = transaction => { calls++; transaction.Success -= handler; };

        store.BuyCoins("coins1", 50000, handler);
        store.buyRemoveAds(handler);
        store.BuyUnlockAll(handler);
        Assert.Equal(0, calls);
        Assert.Equal(0f, coins);
        Assert.False(store.FindTicket("removeads").IsBought());
        Assert.False(store.FindTicket("unlockall").IsBought());

        Billing.setPaid(true);
        try
        {
            store.BuyCoins("coins1", 50000, handler);
            Assert.Equal(1, calls);
            Assert.Equal(50000f, coins);

            store.BuyUnlockAll(handler);
            Assert.Equal(2, calls);
            Assert.True(store.FindTicket("unlockall").IsBought());
            Assert.True(store.FindTicket("removeads").IsBought());
            for (int i = 0; i < (int)ePlayerCarType.MaxCars; i++)
                Assert.True(store.FindCarTicket((ePlayerCarType)i).IsBought());
        }
        finally
        {
            Billing.setPaid(false);
        }
    }

    [Fact]
    public void RestoreGivesBackWhatWasBought()
    {
        Configuration.Instance.resetGame();
        int restored = 0;
        System.Action onRestored = () => restored++;
        store.restoreTransactionSucceded += onRestored;
        Billing.setPaid(true);
        try
        {
            store.buyRemoveAds(null);
            store.BuyCoins("coins2", 125000, null);
            Configuration.Instance.resetGame();
            Assert.False(store.FindTicket("removeads").IsBought());

            store.restoreTransactions();
            Assert.Equal(1, restored);
            Assert.True(store.FindTicket("removeads").IsBought());
            Assert.False(store.FindTicket("unlockall").IsBought());
            Assert.Equal(0f, coins);
            store.loadData();
            Assert.True(store.FindTicket("removeads").IsBought());
        }
        finally
        {
            Billing.setPaid(false);
            store.restoreTransactionSucceded -= onRestored;
        }
    }

    [Fact]
    public void SaveReadsBackAndResetStoreStartsOver()
    {
        Configuration.Instance.resetGame();
        store.Give(store.FindCoin(), 20000);
        store.buyCar(store.FindCarTicket(ePlayerCarType.CarXR600r));
        store.buyCarUpgrade(store.FindUpgradeTicket(ePlayerCarType.CarXR600r, eUpgradeType.Handling));
        store.Save();
        float saved = coins;

        store.Give(store.FindCoin(), 999);
        store.loadData();
        Assert.Equal(saved, coins);
        Assert.True(store.FindCarTicket(ePlayerCarType.CarXR600r).IsBought());
        Assert.False(store.FindCarTicket(ePlayerCarType.CarVespa).IsBought());
        Assert.Equal(1, store.FindUpgradeTicket(ePlayerCarType.CarXR600r, eUpgradeType.Handling).upgradeLevel);

        store.resetStore();
        store.loadData();
        Assert.Equal(0f, coins);
        Assert.True(store.FindCarTicket(ePlayerCarType.CarXV750).IsBought());
        Assert.False(store.FindCarTicket(ePlayerCarType.CarXR600r).IsBought());
        Assert.Equal(0, store.FindUpgradeTicket(ePlayerCarType.CarXR600r, eUpgradeType.Handling).upgradeLevel);
    }

    [Fact]
    public void OffersFollowTheCountersUntilSomethingIsBought()
    {
        Configuration.Instance.resetGame();
        Configuration config = Configuration.Instance;
        // Unlock all: la segunda vez, luego cada cinco
        Assert.Equal(new[] { false, true, false, false, false, false, true },
            new[] { config.getShowUnlockGui(), config.getShowUnlockGui(), config.getShowUnlockGui(), config.getShowUnlockGui(),
                    config.getShowUnlockGui(), config.getShowUnlockGui(), config.getShowUnlockGui() });
        // Version completa: la primera vez, luego cada ocho
        bool[] full = new bool[9];
        for (int i = 0; i < full.Length; i++)
            full[i] = config.getShowFullVersion();
        Assert.Equal(new[] { true, false, false, false, false, false, false, false, true }, full);

        foreach (string product in new[] { "unlockall", "removeads" })
        {
            Configuration.Instance.resetGame();
            Billing.setPaid(true);
            try
            {
                if (product == "unlockall")
                    store.BuyUnlockAll(null);
                else
                    store.buyRemoveAds(null);
            }
            finally
            {
                Billing.setPaid(false);
            }
            for (int i = 0; i < 10; i++)
            {
                Assert.False(config.getShowUnlockGui());
                Assert.False(config.getShowFullVersion());
            }
        }
    }
}
