/*
 * Hands out one sound player per mod and scene set, and keeps it in a repository so later requests
 * with the same key reuse it. The key is built from the mod name and the mod's scene file names. A
 * new player is built from the shared game, layout and loaders only when the repository has none
 * for that key.
 */
using System.IO;
using System.Text;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Features.Resources;
using BB.Logging;
using BB.Utils;
using Monosyne;
using XLog;

namespace BB.Bingo.Room.Common.Mods
{
    /// <summary>
    /// Provides sound player for mods marked with AUDIO content.
    /// </summary>
    internal class FeatureModsSoundPlayerProvider : IFeatureModsSoundPlayerProvider
    {
        private static readonly Logger Log = XLog.LogManager.Default.GetLogger("FeatureModsSoundPlayerProvider", LogCategory.Bingo);
        
        private readonly Game _game;
        private readonly IBingoRoomLayoutView _layoutView;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IModSoundPathFinder _soundsPathFinder;
        private readonly IFeatureModsSoundsPlayersRepository _modsSoundsPlayersRepository;

        public FeatureModsSoundPlayerProvider(Game game, IBingoRoomLayoutView layoutView,
            ICreateResourceCommand createResourceCommand, IModSoundPathFinder soundsPathFinder,
            IFeatureModsSoundsPlayersRepository modsSoundsPlayersRepository)
        {
            _game = game;
            _layoutView = layoutView;
            _createResourceCommand = createResourceCommand;
            _soundsPathFinder = soundsPathFinder;
            _modsSoundsPlayersRepository = modsSoundsPlayersRepository;
        }
        
        /// <inheritdoc />
        public IBingoSoundPlayer Provide(BingoModifiers mod)
        {
            var key = GetSoundPlayerKey(mod);
            // On a miss the new player is stored under the key. It loads no scenes until its first
            // play call.
            if (!_modsSoundsPlayersRepository.TryGetPlayer(key, out IBingoSoundPlayer player))
            {
                player = new FeatureModSoundPlayer(mod, _game, _layoutView, _createResourceCommand, _soundsPathFinder);
                _modsSoundsPlayersRepository.AddPlayer(key, player);
                Log.Trace($"Player added for mod {mod}.");
            }

            Log.Trace($"Player provided for mod {mod}.");
            return player;
        }

        /// <summary>
        /// The key is the mod name followed by the file names of its scene paths, with no
        /// separator. For example, mod A with paths x/s1.scn and y/s2.scn gives "As1s2".
        /// </summary>
        private string GetSoundPlayerKey(BingoModifiers mod)
        {
            var keyBuilder = new StringBuilder(mod.ToString());
            var soundsPathsResult = _soundsPathFinder.FindSoundsScenesPaths(mod);
            // When the path lookup fails, the key is the mod name alone, which is the same key a
            // mod with an empty path list gets.
            if (soundsPathsResult.IsCompleted)
            {
                // Folders and extensions are dropped, so path sets that differ only in those give
                // the same key and share one player.
                soundsPathsResult.Result.ForEach(p => keyBuilder.Append(Path.GetFileNameWithoutExtension(p)));
            }

            return keyBuilder.ToString();
        }

    }
}
