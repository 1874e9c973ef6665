/*
 * Drives the tiers table popup for one chef. On initialize it creates the popup from the chef's
 * resource path, gives it the table model and item paths, and focuses a selected tier if one was
 * given. On start it shows the popup through the show-popup command with a fade and an overlay,
 * awaits that call, and then completes with Unit.Nothing. Disposing the controller disposes the
 * popup.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Chef.External.TiersTablePopup
{
    internal class ChefTiersTablePopupController : ControllerWithResultBase<Unit>
    {
        private readonly ChefTiersTablePopupControllerParameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviourFactory;
        private IChefTiersTablePopup _popup;

        public ChefTiersTablePopupController(
            ChefTiersTablePopupControllerParameters parameters, 
            IUiFactory uiFactory, 
            IChefResourcesPathResolver chefResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            Func<ChefShowingBehaviorFactory> showingBehaviourFactory)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _showPopupCommand = showPopupCommand;
            _showingBehaviourFactory = showingBehaviourFactory;
        }

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IChefTiersTablePopup>(_chefResourcesPathResolver.GetTiersBenefitsPopupPath(_parameters.ChefId));
            _popup.Initialize(
                _parameters.TableModel,
                _chefResourcesPathResolver.GetTiersBenefitsPopupCellItemPath(_parameters.ChefId),
                _chefResourcesPathResolver.GetTiersBenefitsPopupBenefitItemPath(_parameters.ChefId),
                _chefResourcesPathResolver.GetTiersBenefitsPopupTierItemPath(_parameters.ChefId));

            // A selected tier id of 0 or less keeps the starting focus the popup took from the
            // last completed tier.
            if (_parameters.SelectedTierId > 0)
            {
                var index = _parameters.TableModel.GetTierIndexById(_parameters.SelectedTierId);
                _popup.FocusOnTier(index);
            }
        }
        
        /// <summary>
        /// OnStart returns to its caller at the first await, and Complete runs only once the show
        /// command's task has finished.
        /// </summary>
        protected override async void OnStart()
        {
            await _showPopupCommand.ShowPopupAsync(this, _popup, _showingBehaviourFactory()
                .WithFade()
                .Setup(b => { b.ShowOptions |= ShowingBehaviorOptions.ShowAndHideOverlay; })
                .Create());
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }
    }
}
