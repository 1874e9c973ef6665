/*
 * Base for controllers that create and manage a set of powerup icons; each subclass supplies the
 * models and the view factory. StartAsync checks that the component has enough placeholders and
 * creates all icons in one batch. It then numbers the icons in model order, adds them to the
 * component, maps them by powerup type, and finally subscribes to show requests. Protected helpers
 * block and unblock the icons. OnStop removes and disposes every registered icon along with the
 * show subscription.
 */
using BB.EventBus;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Events;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.Powerups.Models;
using BB.MonosyneExt;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Controllers
{
    internal abstract class PvpPowerupsControllerBase : ControllerBase
    {
        private readonly IPvpDuelEventBus _duelEventBus;

        /// <summary>
        /// Each powerup type may appear only once in the model list, because Dictionary.Add throws
        /// on a duplicate key.
        /// </summary>
        private readonly IDictionary<PvpPowerupType, IPvpPowerupIconView> _icons
            = new Dictionary<PvpPowerupType, IPvpPowerupIconView>();

        /// <summary>
        /// Stays null if start ends early, which is why OnStop releases it with DisposeIfNotNull.
        /// </summary>
        private IDisposable _showPowerupRequestedSubscription;

        protected PvpPowerupsControllerBase(IPvpDuelEventBus duelEventBus, IPvpPowerupsComponent powerupsComponent)
        {
            _duelEventBus = duelEventBus;

            PowerupsComponent = powerupsComponent;
        }

        public override bool HasFastInitialization => true;

        protected IPvpPowerupsComponent PowerupsComponent { get; }

        protected virtual void OnIconCreated(IPvpPowerupIconView iconView)
        {
        }

        protected virtual void OnIconRemoving(IPvpPowerupIconView iconView)
        {
        }

        protected abstract Task<IOperationResult<IPvpPowerupIconView>> CreatePowerupIconAsync(
            PvpPowerupModel model);

        protected abstract IReadOnlyList<PvpPowerupModel> GetPowerupModels();

        protected virtual async Task StartAsync()
        {
            var powerupModels = GetPowerupModels();

            // For example, 3 placeholders and 4 models dispatch this error event, and no icon is
            // created.
            if (PowerupsComponent.PowerupsPlaceholdersCount < powerupModels.Count)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113008,
                    $"Placeholders count: {PowerupsComponent.PowerupsPlaceholdersCount}, powerups count: {powerupModels.Count}"));
                return;
            }

            // SelectArraySafe turns each model into its creation task, and the results come back
            // as one batch that is either cancelled or complete.
            var operationResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                powerupModels.SelectArraySafe(CreatePowerupIconAsync), StopToken);

            if (operationResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Failed to create powerup views"));
                return;
            }

            if (IsControllerDead)
            {
                // The icons exist but are not yet in _icons, where OnStop would find them, so they
                // are disposed here instead.
                operationResult.DisposeIfCompleted();
                return;
            }

            var index = 0;
            foreach (var icon in operationResult.Result)
            {
                // The loop relies on the results being in the same order as powerupModels: the
                // position becomes both the icon's Index and the key lookup through
                // powerupModels[index].Type.
                icon.Index = index;
                PowerupsComponent.AddPowerupIcon(icon);
                _icons.Add(powerupModels[index].Type, icon);

                OnIconCreated(icon);
                ++index;
            }

            // This subscription is made last, so show requests are handled only once every icon
            // has been added.
            _showPowerupRequestedSubscription = _duelEventBus.SubscribeAsyncCallback<PvpShowPowerupsRequestedEvent>(
                OnShowPowerupsRequestedAsync);
        }

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Sealed, so subclasses extend StartAsync instead. Because it is async void, Start returns
        /// before the icons exist.
        /// </summary>
        protected sealed override async void OnStart()
        {
            await StartAsync();
        }

        protected override void OnStop()
        {
            // Each subclass sees every icon through OnIconRemoving before that icon is detached
            // and disposed.
            foreach (var icon in _icons.Values)
            {
                OnIconRemoving(icon);
                PowerupsComponent.RemovePowerupIcon(icon);
                icon.Dispose();
            }
            
            _showPowerupRequestedSubscription.DisposeIfNotNull();
        }

        protected override void OnDispose()
        {
        }
        
        protected void BlockPowerups()
        {
            // Blocking stops icon input and shows the overlay; UnblockPowerups reverses both
            // steps.
            PowerupsComponent.BlockEvents();
            PowerupsComponent.ShowBlockingOverlay();
        }

        protected void UnblockPowerups()
        {
            PowerupsComponent.UnblockEvents();
            PowerupsComponent.HideBlockingOverlay();
        }

        private Task OnShowPowerupsRequestedAsync(PvpShowPowerupsRequestedEvent e)
        {
            return PowerupsComponent.ShowAsync();
        }
    }
}
