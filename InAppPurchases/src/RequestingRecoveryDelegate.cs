/*
 * Callback signature for a recovery request, flagged by whether it comes after a delay.
 */
namespace InAppPurchases
{
    public delegate void RequestingRecoveryDelegate(bool afterDelay);
}
