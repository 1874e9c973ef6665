/*
 * Sticker store with Get, TryGet for ids that may be missing, Add and RemoveAll.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Stickers
{
    public interface IStickersRepository
    {
        void Add(Sticker sticker);

        Sticker Get(int id);

        bool TryGet(int id, out Sticker sticker);

        void RemoveAll();
    }
}
