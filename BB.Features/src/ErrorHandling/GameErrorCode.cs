namespace BB.Features.ErrorHandling
{
    /// <summary>
    /// Client error codes the market reports its failures under (cast to int for the error
    /// handler). No file gives their numbers, so they are numbered in the order the market names them.
    /// </summary>
    public enum GameErrorCode
    {
        MARKET_CREATE_PURCHASE_COMPLETE_POPUP_VIEW_FAILED,
        CREATE_RESOURCE_FAILED,
        MARKET_ARRANGE_STRATEGY_ERROR,
    }
}
