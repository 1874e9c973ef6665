/*
 * Holds album status models in memory, keyed by AlbumId. Add and Update differ in how they treat
 * an id that is already stored.
 */
using System.Collections.Generic;

namespace BB.Features.Albums.Common.Status
{
    internal class AlbumStatusRepository : IAlbumStatusRepository
    {
        private readonly Dictionary<int, AlbumStatusModel> _models;

        public AlbumStatusRepository()
        {
            _models = new Dictionary<int, AlbumStatusModel>();
        }

        public void Add(AlbumStatusModel model)
        {
            // Dictionary.Add throws ArgumentException if a model for this AlbumId already exists;
            // call Update to replace one.
            _models.Add(model.AlbumId, model);
        }

        public void Update(AlbumStatusModel model)
        {
            // Inserts or overwrites, so this also works for albums that were never added.
            _models[model.AlbumId] = model;
        }

        public bool TryGet(int albumId, out AlbumStatusModel model)
        {
            return _models.TryGetValue(albumId, out model);
        }

        public void Clear()
        {
            _models.Clear();
        }
    }
}
