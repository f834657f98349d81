namespace Market
{
    public delegate void TransactionHandler(ITransaction transaction);

    // Una compra con dinero real: Success se lanza cuando la tienda la pago
    public interface ITransaction
    {
        event TransactionHandler Success;
    }
}
