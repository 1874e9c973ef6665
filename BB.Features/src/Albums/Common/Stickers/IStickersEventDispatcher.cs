/*
 * Dispatches a give event for an id with a long amount.
 */
namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickersEventDispatcher
    {
        void Give(int id, long amount);
    }
}
