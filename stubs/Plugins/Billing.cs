// Stand-in for the app store's in-app billing: every purchase answers unpaid and restore finds
// nothing, unless a test's own call has set it to paid; then a purchase is paid and recorded, and
// restore answers the products bought. Prints one line per call, "Billing NAME args...".
// Leaves out the store itself: prices, receipts, accounts, consumption, asynchronous answers.
using System.Collections.Generic;

public class Billing
{
    private static bool _paid;
    private static List<string> _bought = new List<string>();

    // Solo las pruebas lo llaman; volver a impago borra lo comprado
    public static void setPaid(bool pPaid)
    {
        System.Console.WriteLine("Billing setPaid " + pPaid);
        _paid = pPaid;
        if (!pPaid)
            _bought.Clear();
    }

    public static bool purchase(string pProductId)
    {
        System.Console.WriteLine("Billing purchase " + pProductId + (_paid ? " paid" : " unpaid"));
        if (_paid && !_bought.Contains(pProductId))
            _bought.Add(pProductId);
        return _paid;
    }

    public static string[] restoreTransactions()
    {
        string[] result = _paid ? _bought.ToArray() : new string[0];
        System.Console.WriteLine("Billing restoreTransactions" + (result.Length == 0 ? " nothing" : " " + string.Join(" ", result)));
        return result;
    }
}
