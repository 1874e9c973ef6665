/*
 * Creates power-up icon views and round badge views for bingo rooms. Icon requests go to the
 * wrapped IPowerUpViewsFactory, except for SuperBoost while a bff bundle is active and selected.
 * In that case the icon is the treasure chest icon for the selected bundle's chest level. Each
 * badge method loads its variant's prefab through the path resolver and the create-resource
 * command, and drops the result if loading was cancelled. Otherwise it casts the view to
 * IPowerUpBadgeComponentSetup to attach the variant's components. The two auto-release variants
 * also set up their switcher and tooltip from the power-ups info model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PowerUps.Common.Models;
using BB.Bingo.RoomBasis.PowerUps.Common.Views;
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Bingo.RoomModules.TreasureChests.Common;
using BB.Features.PowerUps;
using BB.Features.PowerUps.Models;
using BB.Features.PowerUps.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using static BB.Utils.OperationResultExtensions;

namespace BB.Bingo.RoomBasis.PowerUps.Common
{
    /// <summary>
    /// Implements IPowerUpViewsFactory as well as wrapping one, so callers using either interface
    /// get the same bff chest override.
    /// </summary>
    internal class BingoPowerUpsViewsFactory : IBingoPowerUpsViewsFactory, IPowerUpViewsFactory
    {
        private readonly IPowerUpViewsFactory _powerUpIconViewFactory;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBffModuleInfoProvider _bffInfoProvider;
        private readonly ITreasureChestsPathResolver _treasureChestsPathResolver;
        private readonly IBingoPowerUpsPathResolver _bingoPowerUpsPathResolver;
        private readonly IPowerUpsInfoProvider _powerUpsInfoProvider;

        public BingoPowerUpsViewsFactory(IPowerUpViewsFactory powerUpIconViewFactory,
                                         IUiFactory uiFactory,
                                         ICreateResourceCommand createResourceCommand,
                                         IBffModuleInfoProvider bffInfoProvider,
                                         ITreasureChestsPathResolver treasureChestsPathResolver,
                                         IBingoPowerUpsPathResolver bingoPowerUpsPathResolver,
                                         IPowerUpsInfoProvider powerUpsInfoProvider)
        {
            _powerUpIconViewFactory = powerUpIconViewFactory;
            _uiFactory = uiFactory;
            _createResourceCommand = createResourceCommand;
            _bffInfoProvider = bffInfoProvider;
            _treasureChestsPathResolver = treasureChestsPathResolver;
            _bingoPowerUpsPathResolver = bingoPowerUpsPathResolver;
            _powerUpsInfoProvider = powerUpsInfoProvider;
        }

        /// <summary>
        /// Synchronous path: the override icon is created directly through the UI factory in
        /// CreateBffIcon.
        /// </summary>
        public IPowerUpIconView CreateIconView(PowerUpType type)
        {
            if (!IsCustomBffChest(type))
            {
                return _powerUpIconViewFactory.CreateIconView(type);
            }

            return CreateBffIcon();
        }

        /// <summary>
        /// In the bff case the amount is not passed on, because CreateBffIcon takes no amount.
        /// </summary>
        public IPowerUpIconView CreateIconView(PowerUpType type, long amount)
        {
            if (!IsCustomBffChest(type))
            {
                return _powerUpIconViewFactory.CreateIconView(type, amount);
            }

            return CreateBffIcon();
        }

        /// <summary>
        /// Async path: in the bff case the chest icon is downloaded through the create-resource
        /// command instead of the UI factory.
        /// </summary>
        public async Task<OperationResult<IPowerUpIconView>> CreateIconViewAsync(PowerUpType type, CancellationToken token)
        {
            if (IsCustomBffChest(type))
            {
                var material = _bffInfoProvider.SelectedBundle.Chest;
                var path = _treasureChestsPathResolver.ResolveChestPowerUpIconPath(material.Level);
                var resource = await _createResourceCommand.ExecuteAsync<IPowerUpIconSimpleView>(path, DownloadSettings.Default, token);
                // Re-wraps the simple view as IPowerUpIconView. A load that did not complete
                // becomes an empty result, the same shape the badge methods return on
                // cancellation.
                return resource.IsCompleted ? new OperationResult<IPowerUpIconView>(resource.Result) : new OperationResult<IPowerUpIconView>();
            }

            return await _powerUpIconViewFactory.CreateIconViewAsync(type, token);
        }

        public async Task<OperationResult<IPowerUpBadgeView>> CreateRegularBadgeViewAsync(CancellationToken token)
        {
            var resource = await _createResourceCommand.ExecuteAsync<IPowerUpBadgeView>(
                       _bingoPowerUpsPathResolver.ResolveRegularCooldownPowerUpBadgeViewPath(),
                       DownloadSettings.Default,
                       token);

            // Covers both a load reported as cancelled and a token cancelled after the load
            // finished. In the second case the loaded view is disposed so it is not left alive
            // without an owner. Component setup comes after this check, so a dropped view is never
            // set up.
            if (resource.IsCancelled || token.IsCancellationRequested)
            {
                resource.DisposeIfCompleted();
                return new OperationResult<IPowerUpBadgeView>();
            }

            ((IPowerUpBadgeComponentSetup)resource.Result).SetupRegularCooldownComponent();
            // Returns the same operation result, whose view now has the regular cooldown component
            // attached.
            return resource;
        }

        public async Task<OperationResult<IPowerUpBadgeView>> CreateZeroCooldownBadgeViewAsync(CancellationToken token)
        {
            var resource = await _createResourceCommand.ExecuteAsync<IPowerUpBadgeView>(
                        _bingoPowerUpsPathResolver.ResolveZeroCooldownPowerUpBadgeViewPath(),
                        DownloadSettings.Default,
                        token);

            if (resource.IsCancelled || token.IsCancellationRequested)
            {
                resource.DisposeIfCompleted();
                return new OperationResult<IPowerUpBadgeView>();
            }

            ((IPowerUpBadgeComponentSetup)resource.Result).SetupZeroCooldownComponent();
            return resource;
        }

        /// <summary>
        /// The auto-release badge pairs the regular cooldown component with the auto-release
        /// component. Both are attached before the auto-release settings are applied.
        /// </summary>
        public async Task<OperationResult<IPowerUpBadgeView>> CreateAutoReleaseBadgeViewAsync(CancellationToken token)
        {
            var resource = await _createResourceCommand.ExecuteAsync<IPowerUpBadgeView>(
                       _bingoPowerUpsPathResolver.ResolveAutoReleasePowerUpBadgeViewPath(),
                       DownloadSettings.Default,
                       token);

            if (resource.IsCancelled || token.IsCancellationRequested)
            {
                resource.DisposeIfCompleted();
                return new OperationResult<IPowerUpBadgeView>();
            }

            ((IPowerUpBadgeComponentSetup)resource.Result).SetupRegularCooldownComponent();
            ((IPowerUpBadgeComponentSetup)resource.Result).SetupAutoReleaseComponent();

            // The switcher's on/off state, whether the user may toggle it, and the tooltip
            // duration all come from the current power-ups info model.
            var model = _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel;
            // AutoReleaseComponent is read only after SetupAutoReleaseComponent has run, the call
            // that attaches it here.
            var component = resource.Result.AutoReleaseComponent;

            component.SetupSwitcher(model.IsSwitcherTurnedOn, model.IsSwitcherInteractive);
            component.SetupTooltip(model.TooltipDurationMs);

            return resource;
        }

        /// <summary>
        /// Same flow as CreateAutoReleaseBadgeViewAsync, but the auto-release component is paired
        /// with the zero cooldown component instead of the regular one.
        /// </summary>
        public async Task<OperationResult<IPowerUpBadgeView>> CreateZeroCooldownWithAutoReleaseBadgeViewAsync(CancellationToken token)
        {
            var resource = await _createResourceCommand.ExecuteAsync<IPowerUpBadgeView>(
                        _bingoPowerUpsPathResolver.ResolveZeroCooldownWithAutoReleasePowerUpBadgeViewPath(),
                        DownloadSettings.Default,
                        token);

            if (resource.IsCancelled || token.IsCancellationRequested)
            {
                resource.DisposeIfCompleted();
                return new OperationResult<IPowerUpBadgeView>();
            }

            ((IPowerUpBadgeComponentSetup)resource.Result).SetupZeroCooldownComponent();
            ((IPowerUpBadgeComponentSetup)resource.Result).SetupAutoReleaseComponent();

            var model = _powerUpsInfoProvider.InfoModel.PowerUpsAutoReleaseModel;
            var component = resource.Result.AutoReleaseComponent;

            component.SetupSwitcher(model.IsSwitcherTurnedOn, model.IsSwitcherInteractive);
            component.SetupTooltip(model.TooltipDurationMs);

            return resource;
        }

        /// <summary>
        /// The chest level of the selected bundle picks the icon path, so different bundle chests
        /// show different icons.
        /// </summary>
        private IPowerUpIconView CreateBffIcon()
        {
            var material = _bffInfoProvider.SelectedBundle.Chest;
            var path = _treasureChestsPathResolver.ResolveChestPowerUpIconPath(material.Level);
            return _uiFactory.Create<IPowerUpIconSimpleView>(path, true);
        }

        /// <summary>
        /// All three conditions must hold. For example, SuperBoost with bff active but no bundle
        /// selected still uses the wrapped factory.
        /// </summary>
        private bool IsCustomBffChest(PowerUpType type)
        {
            return type == PowerUpType.SuperBoost && _bffInfoProvider.IsActive && _bffInfoProvider.IsBundleSelected;
        }
    }
}
