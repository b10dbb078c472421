// Stand-in for the app store's in-app purchases. These machines have no app store, so every
// purchase answers unpaid; only a test's own call may make it answer paid.
namespace AppStore;

public static class Purchases
{
    internal static bool AnswerPaid;

    /// <summary>Asks the store to sell the product; true when it was paid for.</summary>
    public static bool Buy(string productId) => AnswerPaid;
}
