/*
 * Loads one remote sound scene from a configured path and registers it at priority 0. Its tag is
 * the path's file name without extension. Loading counts as successful only if the resource
 * command completes, and the command receives the dispose token so disposal can cancel it.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Logging;
using Monosyne;
using System.Threading.Tasks;
using XLog;
using System.IO;

namespace BB.Bingo.Common.Sounds
{
    internal class CustomBingoSoundPlayer : BingoSoundPlayerBase, ICustomBingoSoundPlayer
    {
        private readonly string _path;
        private readonly ICreateResourceCommand _createResourceCommand;

        public CustomBingoSoundPlayer(
            string path,
            Game game,
            IBingoRoomLayoutView layoutView,
            ICreateResourceCommand createResourceCommand)
            : base(game, layoutView)
        {
            _path = path;
            _createResourceCommand = createResourceCommand;
        }

        protected override async Task<bool> LoadSoundsAsync()
        {
            // The dispose token passed here ties the download to the player's lifetime.
            var result = await _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(_path, DownloadSettings.Default, DisposeToken);
         
            // The tag is Path.GetFileNameWithoutExtension of the path; for example,
            // "sounds/win.bundle" gives "win".
            if (result.IsCompleted) AddSoundsSceneByPriority(result.Result, 0, Path.GetFileNameWithoutExtension(_path));

            return result.IsCompleted;
        }
    }
}
