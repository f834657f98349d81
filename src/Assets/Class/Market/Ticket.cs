/*
 * Holds one store item's saved counters: an id that Store uses to build its PlayerPrefs key, an
 * integer count the player owns, and a float balance that Store saves only for the coin ticket.
 * Both counters start at zero and have no checks, so Store enforces prices and limits.
 */
namespace Market
{
    // Un articulo de la tienda: Quantity es cuantos tiene el jugador, Stock es su saldo (monedas)
    public class Ticket
    {
        ////////////////////////////////////////////////////////////
        //////////////////////////	PRIVATE PARAMETERS
        ////////////////////////////////////////////////////////////
        private string _id;
        private int _quantity;
        private float _stock;

        ////////////////////////////////////////////////////////////
        //////////////////////////	PUBLIC METHODS
        ////////////////////////////////////////////////////////////
        public Ticket(string pId)
        {
            _id = pId;
        }

        public string Id
        {
            get { return _id; }
        }

        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public float Stock
        {
            get { return _stock; }
            set { _stock = value; }
        }

        /// <summary>
        /// Any positive count means owned, so an upgrade at level 1 or higher also returns true.
        /// </summary>
        public bool IsBought()
        {
            return _quantity > 0;
        }
    }
}
