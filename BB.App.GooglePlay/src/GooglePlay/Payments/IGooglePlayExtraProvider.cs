namespace BB.App.GooglePlay.Payments
{
    /// <summary>
    /// Turns a payment's extra into the developer payload handed to Google Play with the purchase.
    /// </summary>
    public interface IGooglePlayExtraProvider<in TExtra>
    {
        string GetDeveloperPayload(TExtra extra);
    }
}
