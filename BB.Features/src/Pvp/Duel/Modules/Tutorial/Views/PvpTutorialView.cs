/*
 * Tutorial overlay that darkens the duel screen and lets chosen parts show through. It also shows
 * or hides step tooltips by name. The view registers itself with its holder, so other code can
 * reach it. It takes the "fade_ph" placeholder as the fade canvas, starting fully clear at fade 0.
 * Every other ControlNode under the root becomes a step node, keyed by its Id. Highlight methods
 * add fade exclusions through FadeComponent. All of them except HighlightSteps drop the handle, so
 * their exclusions pile up and last until the view is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Pvp.Duel.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Features.Pvp.Duel.Modules.Powerups.Layout;
using BB.Features.Pvp.Duel.Modules.BallPanel.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Tutorial.Views
{
    internal class PvpTutorialView : UiControl, IPvpTutorialView
    {
        private readonly IPvpDuelViewHolder<IPvpBingoButtonView> _bingoButtonViewHolder;
        private readonly IPvpDuelViewHolder<IPvpBallPanelView> _ballPanelViewHolder;
        private readonly IPvpDuelViewHolder<IPvpUserCardView> _userCardViewHolder;
        private readonly IDictionary<string, ControlNode> _stepNodes;
        private readonly IPvpPowerupBarComponent _userPowerupBarComponent;
        private readonly IPvpPowerupsComponent _userPowerupsComponent;
        private readonly IPvpUserCardComponent _userCardComponent;
        /// <summary>
        /// Holds the current step exclusions, so HighlightSteps can replace them instead of adding
        /// more.
        /// </summary>
        private IDisposable _stepsExclusions;

        public PvpTutorialView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IPvpUserCardComponent userCardComponent,
            IPvpDuelViewHolder<IPvpTutorialView> tutorialViewHolder,
            IPvpDuelViewHolder<IPvpBingoButtonView> bingoButtonViewHolder,
            IPvpDuelViewHolder<IPvpBallPanelView> ballPanelViewHolder,
            IPvpDuelViewHolder<IPvpUserCardView> userCardViewHolder,
            IPvpPowerupBarComponent userPowerupBarComponent,
            IPvpPowerupsComponent userPowerupsComponent) : base(rootNode, contentManager)
        {
            tutorialViewHolder.SetView(this);
            _userCardComponent = userCardComponent;
            _bingoButtonViewHolder = bingoButtonViewHolder;
            _ballPanelViewHolder = ballPanelViewHolder;
            _userCardViewHolder = userCardViewHolder;
            _userPowerupBarComponent = userPowerupBarComponent;
            _userPowerupsComponent = userPowerupsComponent;

            var fadePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("fade_ph");
            FadeComponent = new PvpTutorialFadeComponent(fadePlaceholder, 0f);
            // Fails on duplicate node Ids, so every step node needs a unique Id. The placeholder
            // is left out, so the tooltip lookup never treats it as a step.
            _stepNodes = _rootNode.FindByType<ControlNode>().Where(n => n != fadePlaceholder).ToDictionary(n => n.Id, n => n);
        }

        #region IPvpTutorialView

        public PvpTutorialFadeComponent FadeComponent { get; }

        public void HighlightCardAnimations()
        {
            FadeComponent.AddExclusions(
                _userCardComponent.CardAnimationsPlaceholder,
                _userCardComponent.SquaresAnimationsPlaceholder,
                _userCardComponent.PowerupAnimationsPlaceholder);
        }

        public void HighlightUserCard()
        {
            FadeComponent.AddExclusions(
                _userCardViewHolder.View.CardNodeToHighlight,
                _bingoButtonViewHolder.View.Content);
        }

        public void HighlightPowerups()
        {
            FadeComponent.AddExclusions(
                _userPowerupsComponent.Content,
                _userPowerupBarComponent.Content);
        }

        public void HighlightBallPanel()
        {
            FadeComponent.AddExclusions(_ballPanelViewHolder.View.Content);
        }

        /// <summary>
        /// Disposing the previous handle first means repeated calls leave just one set of step
        /// exclusions.
        /// </summary>
        public void HighlightSteps()
        {
            _stepsExclusions?.Dispose();
            _stepsExclusions = FadeComponent.AddExclusions(_stepNodes.Values.Cast<AbstractNode>().ToArray());
        }

        /// <summary>
        /// Throws for an unknown step name. When a world position is given, it is turned into the
        /// parent's local space, so the tooltip sits at that screen point before it moves to the
        /// "show" state.
        /// </summary>
        public Task ShowTooltipAsync(string stepName, CancellationToken token, Vector2D? worldPosition = null)
        {
            var stepNode = _stepNodes[stepName];
            if (worldPosition != null)
            {
                stepNode.TransformModel.Position = stepNode.Parent.CalculateWorldToLocal(worldPosition.Value);
            }
            return stepNode.ToStateAsync("show", token);
        }

        public void HideTooltip(string stepName)
        {
            _stepNodes[stepName].ToState("hide");
        }

        #endregion

        #region UiControl

        protected override void OnDispose()
        {
            // Removes the fade layer from the canvas before base cleanup runs.
            FadeComponent.Dispose();
            base.OnDispose();
        }

        #endregion
    }
}
