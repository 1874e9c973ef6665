/*
 * Combines several lobby game results into one. Unlocked cities are concatenated in the order the
 * models were added, and received stars are summed across them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.App.Map.Lobby
{
    internal class LobbyGameResultAggregator : ILobbyGameResultModel
    {
        private readonly List<ILobbyGameResultModel> _models = new List<ILobbyGameResultModel>();
        
        /// <summary>
        /// Deferred iterator: models added after this call but before enumeration are still
        /// included.
        /// </summary>
        public IEnumerable<int> GetUnlockedCities()
        {
            foreach (var lobbyGameResultModel in _models)
            {
                foreach (var model in lobbyGameResultModel.GetUnlockedCities())
                {
                    yield return model;
                }
            }
        }

        public long GetRecievedStars()
        {
            // With no models added, the sum is 0.
            return _models.Sum(m => m.GetRecievedStars());
        }

        /// <summary>
        /// Null models are rejected here, so the loops above never meet a null entry.
        /// </summary>
        public void Add(ILobbyGameResultModel item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }
            
            _models.Add(item);
        }
    }
}
