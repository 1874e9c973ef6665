/*
 * Reports whether the tutorial module should run in a room by combining a server-provided bff flag
 * with the local chat tutorial setting. Collect reads the city module data, converts its bff part
 * and caches that model's active flag, then returns a result built from IsActive. IsActive reads
 * the cached flag, so it stays false until some Collect call has seen an active bff model.
 */
namespace BB.Bingo.RoomModules.Tutorial.Common
{
    using BB.Bingo.RoomBasis.Bff.Common;
    using BB.Bingo.Room.Modules.Common;
    using BB.Bingo.Room.Modules.Common.Models;

    using BB.Features.Bsn;
    using BB.Features.Communication.Authentication.Dto;

    internal class TutorialInfoProvider : ITutorialInfoProvider, IModuleCollector
    {
        private readonly IBffModuleDataConverter _bffModuleDataConverter;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;

        private bool _isBffModuleActive;

        public TutorialInfoProvider(IBffModuleDataConverter bffModuleDataConverter,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
        {
            _bffModuleDataConverter = bffModuleDataConverter;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
        }

        /// <summary>
        /// Both conditions must hold; the settings part is read anew on every access, while the bff
        /// part is only what Collect last stored.
        /// </summary>
        public bool IsActive => _isBffModuleActive && _bingoSocialNetworkSettings.IsChatTutorialAvailable;

        public string Id => "tutorial";

        public ModuleType Type => ModuleType.PlugIn;

        public CollectResult Collect(CityModuleDto data)
        {
            var bffModuleDto = data.bff;

            if (bffModuleDto != null)
            {
                var bffModel = _bffModuleDataConverter.ToModel(bffModuleDto);

                // A null converted model counts as inactive; when data.bff is null this block is
                // skipped and the value from an earlier call is kept.
                _isBffModuleActive = bffModel != null && bffModel.IsActive;
            }

            return new CollectResult(Id, Type, IsActive);
        }
    }
}
