/*
 * Keeps one sound player per string key. When a different player is added under a key that is
 * already taken, it replaces the old one and the old one is disposed. Dispose disposes every
 * stored player.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Sounds;
using BB.Utils;

namespace BB.Bingo.Room.Common.Mods
{
    internal class FeatureModsSoundsPlayersRepository : IFeatureModsSoundsPlayersRepository
    {
        private readonly Dictionary<string, IBingoSoundPlayer> _playersMap = new Dictionary<string, IBingoSoundPlayer>();

        /// <inheritdoc />
        public bool TryGetPlayer(string key, out IBingoSoundPlayer player)
        {
            return _playersMap.TryGetValue(key, out player);
        }
        
        /// <inheritdoc />
        public void AddPlayer(string key, IBingoSoundPlayer player)
        {
            // Adding the same instance again does nothing. A different instance takes the slot
            // before the old player is disposed.
            if (_playersMap.TryGetValue(key, out IBingoSoundPlayer existingPlayer))
            {
                if (!ReferenceEquals(existingPlayer, player))
                {
                    _playersMap[key] = player;
                    existingPlayer.Dispose();
                }
            }
            else
            {
                _playersMap.Add(key, player);
            }
        }

        public void Dispose()
        {
            // The players are disposed, but the map keeps its entries.
            _playersMap.Values.ForEach(p => p.Dispose());
        }
    }
}
