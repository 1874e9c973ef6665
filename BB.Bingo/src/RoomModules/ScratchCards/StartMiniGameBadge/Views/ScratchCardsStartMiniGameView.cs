/*
 * Badge view for starting the mini-game. It shows round progress as text and as a progress bar,
 * forwards clicks on its button through Clicked, and switches the eligibility card state according
 * to the available card type.
 */
using System;
using BB.Assets;
using BB.Features.ScratchCards.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views
{
    internal class ScratchCardsStartMiniGameView : UiControl, IScratchCardsStartMiniGameView
    {
        private readonly AbstractTextRendererNode _roundsText;
        private readonly ProgressBarNode _progressBar;
        private readonly ControlNode _eligibilityCard;

        /// <summary>
        /// Starts with an empty handler, so invoking Clicked needs no null check even when nothing
        /// is subscribed.
        /// </summary>
        public event Action Clicked = () => { };

        public ScratchCardsStartMiniGameView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _roundsText = _rootNode.FindById<AbstractTextRendererNode>("tf_round");
            _progressBar = rootNode.FindById<ProgressBarNode>("progress");

            var button = rootNode.FindById<AbstractButtonNode>("minigame_btn");
            _eligibilityCard = button.FindById<ControlNode>("eligibility_cont");
            button.Clicked += () => Clicked();
        }

        public void SetProgress(ScratchCardsProgressModel progress)
        {
            // Shows the current round over the maximum, so round 2 of 5 displays "2/5".
            _roundsText.SetText($"{progress.CurrentRound}/{progress.MaxRound}");
            // The bar's range is fixed at 0 to 100, so ValueProgress is read as a percentage; a
            // value of 40 fills 40 percent.
            _progressBar.Numeric.SetValues(0, progress.ValueProgress, 100);
        }

        public void SetAvailableCard(ScratchCardsCardType cardType)
        {
            // Available uses the "default" state. Any other type selects "eligibility_" followed
            // by the enum's integer value.
            _eligibilityCard.ToState(cardType == ScratchCardsCardType.Available
                ? "default"
                : $"eligibility_{(int) cardType}");
        }
    }
}
