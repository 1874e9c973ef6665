/*
 * Extends the garden boosts panel presenter so the panel also waits for the tutorial data
 * provider's permission. It also reports a tooltip impression when the panel is seen during the
 * tutorial. SetData stores the garden and records whether the panel already counts as shown.
 * UpdateBoostsPanelVisibility shows it later, once, when the rule turns true. Both paths end in
 * SendTutorialImpressionIfNeeded, which writes a flag on the garden so the impression is not sent
 * again while that flag is active.
 */
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Impression;
using BB.Features.Chef.Popup.Garden.Boosts.InfoPopup;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Tutorial;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.Chef.Popup.Garden.Boosts
{
    internal class FamilyReunionGardenBoostsPanelPresenter : ChefGardenBoostsPanelPresenter, IFamilyReunionGardenBoostsPanelPresenter
    {
        private readonly IChefGardenTutorialDataProvider _tutorialDataProvider;
        private readonly IChefSendTooltipImpressionCommand _tooltipImpressionCommand;
        /// <summary>
        /// True once the panel counts as shown; it stops UpdateBoostsPanelVisibility from calling
        /// Component.Show a second time.
        /// </summary>
        private bool _isPanelShown;
        private ChefGarden _garden;

        /// <summary>
        /// Both the base rule and the tutorial rule must hold, so during the tutorial the panel
        /// stays hidden until the provider allows it.
        /// </summary>
        protected override bool ShouldShowBoostsPanel => base.ShouldShowBoostsPanel && _tutorialDataProvider.ShouldShowBoostsPanel;

        public FamilyReunionGardenBoostsPanelPresenter(
            IChefGardenBoostButtonPresenter[] boostPresenters,
            IChefImpressionService chefImpressionService,
            IChefImpressionFactory chefImpressionFactory,
            Func<ContainerNode, IChefGardenBoostsPanelComponent> componentFactory,
            IShowChefGardenBoostsInfoPopupCommand showInfoPopupCommand,
            IOverlayFactory overlayFactory,
            IChefGardenTutorialDataProvider tutorialDataProvider,
            IChefSendTooltipImpressionCommand tooltipImpressionCommand) :
            base(boostPresenters, chefImpressionService, chefImpressionFactory, componentFactory, showInfoPopupCommand, overlayFactory)
        {
            _tutorialDataProvider = tutorialDataProvider;
            _tooltipImpressionCommand = tooltipImpressionCommand;
        }

        public override void SetData(ChefGarden garden)
        {
            base.SetData(garden);
            _garden = garden;
            _isPanelShown = ShouldShowBoostsPanel;
            SendTutorialImpressionIfNeeded();
        }

        public void UpdateBoostsPanelVisibility()
        {
            if (_isPanelShown || !ShouldShowBoostsPanel)
            {
                return;
            }

            Component.Show();
            _isPanelShown = true;

            SendTutorialImpressionIfNeeded();
        }

        private void SendTutorialImpressionIfNeeded()
        {
            // Skips when no tutorial is running, when the garden already has the flag, or when the
            // panel is not shown. For example, with a tutorial in progress, a shown panel and no
            // flag, the event is sent and then the flag is set. The impression check reads
            // _garden, so SetData must have run first.
            if (_tutorialDataProvider.TutorialState == FamilyReunionGardenTutorialState.None ||
                _garden.IsImpressionActive("boostAreaShownOnTutorial") ||
                !_isPanelShown)
            {
                return;
            }

            _tooltipImpressionCommand.Execute("garden_boost_area_on_tutorial_viewed");
            _garden.UpdateImpression("boostAreaShownOnTutorial", true);
        }
    }
}
