/*
 * Store item for one motorcycle; its id is "car_" plus the enum name, for example "car_CarVespa",
 * and its price is fixed when it is built.
 */
namespace Market
{
    // Una moto: Quantity 1 si es del jugador
    public class TicketCar : Ticket
    {
        ////////////////////////////////////////////////////////////
        //////////////////////////	PRIVATE PARAMETERS
        ////////////////////////////////////////////////////////////
        private float _price;

        ////////////////////////////////////////////////////////////
        //////////////////////////	PUBLIC METHODS
        ////////////////////////////////////////////////////////////
        public TicketCar(ePlayerCarType pCarType, float pPrice) : base("car_" + pCarType)
        {
            _price = pPrice;
        }

        /// <summary>
        /// buyCar compares this coin price with the coin balance and then subtracts it.
        /// </summary>
        public float getPrice
        {
            get { return _price; }
        }
    }
}
