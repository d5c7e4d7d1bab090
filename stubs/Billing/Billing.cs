// Stand-in for the platform store's billing (in-app purchases): it answers unpaid.
public static class Billing
{
    static bool _payNext;

    // For tests only (nothing in src/ or host/ calls it): the next purchase is paid.
    public static void PayNextPurchase()
    {
        _payNext = true;
    }

    // Asks the store to sell the product; true when it was paid.
    public static bool Purchase(string productId)
    {
        bool paid = _payNext;
        _payNext = false;
        return paid;
    }
}
