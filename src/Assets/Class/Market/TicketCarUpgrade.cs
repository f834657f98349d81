/*
 * Store item for one upgrade of one motorcycle, with the id "upgrade_" plus the car and upgrade
 * names; its owned count is the level bought.
 */
namespace Market
{
    // Una mejora (motor, freno o manejo) de una moto: Quantity es el nivel comprado
    public class TicketCarUpgrade : Ticket
    {
        ////////////////////////////////////////////////////////////
        //////////////////////////	PRIVATE PARAMETERS
        ////////////////////////////////////////////////////////////
        private ePlayerCarType _carType;
        private eUpgradeType _upgradeType;
        private float[] _levelPrices;

        ////////////////////////////////////////////////////////////
        //////////////////////////	PUBLIC METHODS
        ////////////////////////////////////////////////////////////
        public TicketCarUpgrade(ePlayerCarType pCarType, eUpgradeType pUpgradeType, float[] pLevelPrices)
            : base("upgrade_" + pCarType + "_" + pUpgradeType)
        {
            _carType = pCarType;
            _upgradeType = pUpgradeType;
            // Arrays are kept by reference, so every upgrade ticket shares Store's single price
            // table.
            _levelPrices = pLevelPrices;
        }

        public ePlayerCarType getCarType()
        {
            return _carType;
        }

        public eUpgradeType getUpgradeType()
        {
            return _upgradeType;
        }

        public int upgradeLevel
        {
            get { return Quantity; }
        }

        // Precio del siguiente nivel; 0 en el nivel maximo
        public float actualPrice
        {
            // The level is the index into the table: level 0 costs entry 0 (2000 in Store's table)
            // and level 1 costs 4000. At Common.cMaxUpgrade or above the price is 0, and
            // buyCarUpgrade refuses the purchase.
            get { return upgradeLevel < Common.cMaxUpgrade ? _levelPrices[upgradeLevel] : 0; }
        }
    }
}
