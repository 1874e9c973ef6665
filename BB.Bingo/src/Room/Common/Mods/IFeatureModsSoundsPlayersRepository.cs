/*
 * Disposable store of sound players under string keys, with try-get lookup and adding.
 */
using System;
using BB.Bingo.Common.Sounds;

namespace BB.Bingo.Room.Common.Mods
{
    internal interface IFeatureModsSoundsPlayersRepository : IDisposable
    {
        bool TryGetPlayer(string key, out IBingoSoundPlayer player);
        void AddPlayer(string key, IBingoSoundPlayer player);
    }
}
