/*
 * Wraps another power-up icon view factory and replaces the icon of the CustomChest power-up with
 * the selected bundle's chest skin. This happens only while the bff module is active and a bundle
 * is selected; every other case is passed to the wrapped factory unchanged. The chest icon path
 * comes from the chest's skin graphic file and level through the treasure chest path resolver. The
 * icon is then created at once through the UI factory, or asynchronously as a downloaded resource.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    internal class PowerUpsViewsFactory : IPowerUpViewsFactory
    {
        /// <summary>
        /// The wrapped factory, which implements the same interface as this class.
        /// </summary>
        private readonly IPowerUpViewsFactory _powerUpIconViewFactory;
        private readonly IUiFactory _uiFactory;
        
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffInfoProvider;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;

        public PowerUpsViewsFactory(
            IPowerUpViewsFactory powerUpIconViewFactory,
            IUiFactory uiFactory,
            ICreateResourceCommand createResourceCommand,
            IBffModuleInfoProvider bffInfoProvider,
            ITreasureChestsPathResolver treasureChestsPathResolver)
        {
            _powerUpIconViewFactory = powerUpIconViewFactory;
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
            _bffInfoProvider = bffInfoProvider;
            _treasureChestsPathResolver = treasureChestsPathResolver;
        }
        
        public IPowerUpIconView CreateIconView(PowerUpType type)
        {
            if (IsCustomBffChest(type))
            {
                return CreateBffIcon();
            }
            
            return _powerUpIconViewFactory.CreateIconView(type);
        }

        public IPowerUpIconView CreateIconView(PowerUpType type, long amount)
        {
            // A custom chest icon ignores amount and looks the same as the one made without it.
            if (IsCustomBffChest(type))
            {
                return CreateBffIcon();
            }
            
            return _powerUpIconViewFactory.CreateIconView(type, amount);
        }

        public async Task<OperationResult<IPowerUpIconView>> CreateIconViewAsync(PowerUpType type, CancellationToken token)
        {
            if (IsCustomBffChest(type))
            {
                // SelectedBundle is read only after IsCustomBffChest has confirmed that a bundle
                // is selected.
                ChestModel chest = _bffInfoProvider.SelectedBundle.Chest;
                string path = _treasureChestsPathResolver.ResolveChestPowerUpIconPath(chest.SkinGraphicFile, chest.Level);
                OperationResult<IPowerUpIconSimpleView> result = 
                    await _createResourceCommand.ExecuteAsync<IPowerUpIconSimpleView>(path, DownloadSettings.Default, token);

                // Any incomplete download becomes an empty OperationResult of the wider icon type
                // instead of passing the inner result on.
                return result.IsCompleted 
                    ? new OperationResult<IPowerUpIconView>(result.Result)
                    : new OperationResult<IPowerUpIconView>();
            }

            return await _powerUpIconViewFactory.CreateIconViewAsync(type, token);
        }

        private IPowerUpIconView CreateBffIcon()
        {
            ChestModel chest = _bffInfoProvider.SelectedBundle.Chest;
            string path = _treasureChestsPathResolver.ResolveChestPowerUpIconPath(chest.SkinGraphicFile, chest.Level);
            return _uiFactory.Create<IPowerUpIconSimpleView>(path, true);
        }

        /// <summary>
        /// All three conditions must hold. The type is compared first, so the bff provider is
        /// queried only for CustomChest.
        /// </summary>
        private bool IsCustomBffChest(PowerUpType type)
        {
            return type == PowerUpType.CustomChest
                   && _bffInfoProvider.IsActive
                   && _bffInfoProvider.IsBundleSelected;
        }
    }
}
