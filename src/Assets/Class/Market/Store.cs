using System.Collections.Generic;
using UnityEngine;

namespace Market
{
    // La tienda: monedas, motos, mejoras y compras con dinero real (por Billing)
    public class Store
    {
        ////////////////////////////////////////////////////////////
        //////////////////////////	STATIC
        ////////////////////////////////////////////////////////////
        public static Store Instance
        {
            get
            {
                if (g_instance == null)
                {
                    g_instance = new Store();
                    g_instance.loadData();
                }
                return g_instance;
            }
        }

        ////////////////////////////////////////////////////////////
        //////////////////////////	CONSTS
        ////////////////////////////////////////////////////////////
        // Precio de cada moto, en el orden de ePlayerCarType (la primera es del jugador desde el inicio)
        private static float[] cCarPrices = { 0, 10000, 20000, 35000, 50000, 75000, 100000 };
        // Precio de los niveles 1, 2 y 3 de cada mejora, igual en todas las motos
        private static float[] cUpgradePrices = { 2000, 4000, 8000 };

        private const string cRemoveAds = "removeads";
        private const string cUnlockAll = "unlockall";
        private const string cPrefsPrefix = "Store_";

        ////////////////////////////////////////////////////////////
        //////////////////////////	PRIVATE PARAMETERS
        ////////////////////////////////////////////////////////////
        private static Store g_instance;
        private Ticket _coin;
        private List<Ticket> _products = new List<Ticket>();
        private List<TicketCar> _cars = new List<TicketCar>();
        private List<TicketCarUpgrade> _upgrades = new List<TicketCarUpgrade>();

        // Pasa cuando restoreTransactions termino
        public event System.Action restoreTransactionSucceded;

        // Una compra con dinero real ya pagada
        private class Transaction : ITransaction
        {
            public event TransactionHandler Success;

            public void raiseSuccess()
            {
                if (Success != null)
                    Success(this);
            }
        }

        ////////////////////////////////////////////////////////////
        //////////////////////////	PRIVATE METHODS
        ////////////////////////////////////////////////////////////
        private Store()
        {
            _coin = new Ticket("coins");
            _products.Add(new Ticket(cRemoveAds));
            _products.Add(new Ticket(cUnlockAll));
            for (int i = 0; i < (int)ePlayerCarType.MaxCars; i++)
            {
                _cars.Add(new TicketCar((ePlayerCarType)i, cCarPrices[i]));
                foreach (eUpgradeType type in System.Enum.GetValues(typeof(eUpgradeType)))
                    _upgrades.Add(new TicketCarUpgrade((ePlayerCarType)i, type, cUpgradePrices));
            }
        }

        // Todo lo que se guarda con una cantidad
        private List<Ticket> quantityTickets()
        {
            List<Ticket> result = new List<Ticket>(_products);
            result.AddRange(_cars.ToArray());
            result.AddRange(_upgrades.ToArray());
            return result;
        }

        // La tienda de un jugador nuevo: sin monedas, solo la primera moto
        private void setNewPlayer()
        {
            _coin.Stock = 0;
            foreach (Ticket t in quantityTickets())
                t.Quantity = 0;
            FindCarTicket(ePlayerCarType.CarXV750).Quantity = 1;
        }

        // Da lo comprado: unlock all trae todas las motos y quita la publicidad; un paquete trae monedas
        private void grant(string pProductId, float pCoins)
        {
            if (pProductId == cUnlockAll)
            {
                FindTicket(cUnlockAll).Quantity = 1;
                FindTicket(cRemoveAds).Quantity = 1;
                foreach (TicketCar car in _cars)
                    car.Quantity = 1;
            }
            else if (pProductId == cRemoveAds)
            {
                FindTicket(cRemoveAds).Quantity = 1;
            }
            else
            {
                Give(_coin, pCoins);
            }
        }

        // Compra con dinero real: solo si Billing la cobra, se da, se guarda y se avisa al handler
        private void purchase(string pProductId, float pCoins, TransactionHandler pHandler)
        {
            if (!Billing.purchase(pProductId))
                return;

            grant(pProductId, pCoins);
            Save();

            Transaction transaction = new Transaction();
            if (pHandler != null)
                transaction.Success += pHandler;
            transaction.raiseSuccess();
        }

        ////////////////////////////////////////////////////////////
        //////////////////////////	PUBLIC METHODS
        ////////////////////////////////////////////////////////////
        public void loadData()
        {
            setNewPlayer();
            _coin.Stock = PlayerPrefs.GetFloat(cPrefsPrefix + _coin.Id, _coin.Stock);
            foreach (Ticket t in quantityTickets())
                t.Quantity = PlayerPrefs.GetInt(cPrefsPrefix + t.Id, t.Quantity);
        }

        public void Save()
        {
            PlayerPrefs.SetFloat(cPrefsPrefix + _coin.Id, _coin.Stock);
            foreach (Ticket t in quantityTickets())
                PlayerPrefs.SetInt(cPrefsPrefix + t.Id, t.Quantity);
        }

        public void resetStore()
        {
            setNewPlayer();
            Save();
        }

        public Ticket FindTicket(string pId)
        {
            return _products.Find(t => t.Id == pId);
        }

        public Ticket FindCoin()
        {
            return _coin;
        }

        public TicketCar FindCarTicket(ePlayerCarType pCarType)
        {
            return _cars[(int)pCarType];
        }

        public TicketCarUpgrade FindUpgradeTicket(ePlayerCarType pCarType, eUpgradeType pType)
        {
            return _upgrades.Find(t => t.getCarType() == pCarType && t.getUpgradeType() == pType);
        }

        public void Give(Ticket pTicket, float pAmount)
        {
            pTicket.Stock += pAmount;
        }

        // Solo si no la tiene y le alcanzan las monedas
        public void buyCar(TicketCar pCar)
        {
            if (pCar.IsBought() || pCar.getPrice > _coin.Stock)
                return;

            _coin.Stock -= pCar.getPrice;
            pCar.Quantity = 1;
            Save();
        }

        // Solo debajo del nivel maximo y si le alcanzan las monedas
        public void buyCarUpgrade(TicketCarUpgrade pUpgrade)
        {
            if (pUpgrade.upgradeLevel >= Common.cMaxUpgrade || pUpgrade.actualPrice > _coin.Stock)
                return;

            _coin.Stock -= pUpgrade.actualPrice;
            pUpgrade.Quantity++;
            Save();
        }

        public void buyRemoveAds(TransactionHandler pHandler)
        {
            purchase(cRemoveAds, 0, pHandler);
        }

        public void BuyUnlockAll(TransactionHandler pHandler)
        {
            purchase(cUnlockAll, 0, pHandler);
        }

        public void BuyCoins(string pProductId, float pCoins, TransactionHandler pHandler)
        {
            purchase(pProductId, pCoins, pHandler);
        }

        // Los paquetes de monedas se consumen al comprarlos: solo vuelven removeads y unlockall
        public void restoreTransactions()
        {
            foreach (string productId in Billing.restoreTransactions())
            {
                if (productId == cRemoveAds || productId == cUnlockAll)
                    grant(productId, 0);
            }
            Save();

            if (restoreTransactionSucceded != null)
                restoreTransactionSucceded();
        }
    }
}
