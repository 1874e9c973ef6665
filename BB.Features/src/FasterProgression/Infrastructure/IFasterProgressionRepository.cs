/*
 * Declares an internal generic store keyed by city id, with add, Try lookup and enumeration of all
 * values.
 */
using System.Collections.Generic;

namespace BB.Features.FasterProgression.Infrastructure
{
    internal interface IFasterProgressionRepository<TModel>
    {
        void Add(int cityId, TModel value);

        bool TryGet(int cityId, out TModel value);

        IEnumerable<TModel> GetAll();
    }
}
