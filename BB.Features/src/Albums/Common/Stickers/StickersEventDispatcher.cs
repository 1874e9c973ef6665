/*
 * Forwards a sticker grant of the given id and amount to the album facade, with no checks of its
 * own.
 */
namespace BB.Features.Albums.Common.Stickers
{
    internal class StickersEventDispatcher : IStickersEventDispatcher
    {
        private readonly IAlbumFacade _albumFacade;

        public StickersEventDispatcher(IAlbumFacade albumFacade)
        {
            _albumFacade = albumFacade;
        }

        public void Give(int id, long amount)
        {
            _albumFacade.AddSticker(id, amount);
        }
    }
}
