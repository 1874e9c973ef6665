/*
 * Two impression kinds with explicit values: the store opened and shown, or a tab changed and
 * shown.
 */
namespace BB.Features.Store.Analytics
{
    public enum StoreImpressionType
    {
        StoreIsOpenedAndShown = 0,
        StoreTabIsChangedAndShown = 1
    }
}
