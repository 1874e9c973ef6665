/*
 * Keeps stickers in memory keyed by id. Add replaces any sticker that has the same id. Get throws
 * KeyNotFoundException for an unknown id, while TryGet returns false, and RemoveAll empties the
 * store.
 */
using System.Collections.Generic;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Stickers
{
    internal class StickersRepository : IStickersRepository
    {
        private readonly Dictionary<int, Sticker> _repository;

        public StickersRepository()
        {
            _repository = new Dictionary<int, Sticker>();
        }

        public void Add(Sticker sticker)
        {
            _repository[sticker.Id] = sticker;
        }

        public Sticker Get(int id)
        {
            return _repository[id];
        }

        public bool TryGet(int id, out Sticker sticker)
        {
            return _repository.TryGetValue(id, out sticker);
        }

        public void RemoveAll()
        {
            _repository.Clear();
        }
    }
}
