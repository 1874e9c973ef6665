/*
 * Store of set configurations: add, enumerate, look up by id through TryGet, or remove all.
 */
using System.Collections.Generic;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Sets
{
    public interface ISetsRepository
    {
        void Add(SetConfigModel set);

        IEnumerable<SetConfigModel> GetAll();

        bool TryGet(int id, out SetConfigModel set);

        void RemoveAll();
    }
}
