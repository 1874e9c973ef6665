namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// The error popup code the thanksgiving modes widget shows its own error text under when a boost
    /// can't be bought: the catalogue's GetBuyBoostFeatureError, which the feature's other widgets pass
    /// as 35031.
    /// </summary>
    public static class AppErrorCode
    {
        public const int OutsideErrors_CustomErrorCode = Errors.GetBuyBoostFeatureError;
    }
}
