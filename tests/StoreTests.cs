using Market;
using Xunit;

// Las reglas de la tienda que ninguna pantalla alcanza: una moto ya comprada, una mejora sin las monedas,
// restaurar las compras, y las ofertas que dejan de salir cuando algo se compro
public class StoreTests
{
    private static Store store { get { return Store.Instance; } }
    private static float coins { get { return Store.Instance.FindCoin().Stock; } }

    // Las monedas no pagan una mejora que no alcanzan ni una moto dos veces
    [Fact]
    public void CoinsBuyNoUpgradeTheyDoNotReachAndNoBikeTwice()
    {
        PlayerRun.start();
        TicketCarUpgrade engine = store.FindUpgradeTicket(ePlayerCarType.CarXV750, eUpgradeType.Engine);
        // This leaves one coin short of the engine price, so neither the level nor the coins may
        // change.
        store.Give(store.FindCoin(), engine.actualPrice - 1);
        store.buyCarUpgrade(engine);
        Assert.Equal(0, engine.upgradeLevel);
        Assert.Equal(engine.actualPrice - 1, coins);

        TicketCar bike = store.FindCarTicket(ePlayerCarType.CarXR600r);
        // This tops up to exactly twice the bike price. After the first buy one price is left, so
        // the second buy is refused even though the coins reach it.
        store.Give(store.FindCoin(), 2 * bike.getPrice - coins);
        store.buyCar(bike);
        store.buyCar(bike);
        Assert.Equal(1, bike.Quantity);
        Assert.Equal(bike.getPrice, coins);
    }

    [Fact]
    public void RestoreGivesBackWhatWasBought()
    {
        PlayerRun.start();
        int restored = 0;
        System.Action onRestored = () => restored++;
        store.restoreTransactionSucceded += onRestored;
        // Paid billing is switched back off in finally, because other tests expect purchases to
        // fail.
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
            // Restore gives back only what was bought, and the coins bought are not given back.
            Assert.False(store.FindTicket("unlockall").IsBought());
            Assert.Equal(0f, coins);
            // Reloading shows the restored purchase was saved.
            store.loadData();
            Assert.True(store.FindTicket("removeads").IsBought());
        }
        finally
        {
            Billing.setPaid(false);
            store.restoreTransactionSucceded -= onRestored;
        }
    }

    // Con unlock all o remove ads comprados, ninguna oferta vuelve a salir
    [Fact]
    public void OffersStopOnceSomethingIsBought()
    {
        foreach (string product in new[] { "unlockall", "removeads" })
        {
            // Each product gets its own run so the other purchase does not carry over.
            PlayerRun.start();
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
            // Asking ten times catches an offer that would come up only on some calls.
            for (int i = 0; i < 10; i++)
            {
                Assert.False(Configuration.Instance.getShowUnlockGui());
                Assert.False(Configuration.Instance.getShowFullVersion());
            }
        }
    }
}
