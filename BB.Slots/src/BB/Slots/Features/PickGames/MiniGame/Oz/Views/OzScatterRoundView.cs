/*
 * Extends the multiplier-game round view with a start button that is looked up by id in the round
 * container. Its clicks are relayed as IntroButtonClicked, so listeners never touch the button
 * node. The subscription made in the constructor is removed in Dispose before the base cleanup
 * runs.
 */
using System;
using BB.Slots.Features.PickGames.Common.Views;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using BB.Slots.Features.PickGames.MiniGame.MultiplierGame.Views;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Features.PickGames.MiniGame.Oz.Views
{
    internal class OzScatterRoundView : MultiplierGameRoundView
    {
        /// <summary>
        /// Starts with an empty delegate, so raising the event needs no null check when nothing has
        /// subscribed.
        /// </summary>
        public event Action IntroButtonClicked = delegate { };

        private readonly ButtonNode _startButton;
        private const string StartButtonId = "btn_start";

        public OzScatterRoundView(ControlNode container, IEventSender rootEventSender, IPickGameNodesProvider nodesProvider, IPickGameWidgetsProvider widgetsProvider)
            : base(container, rootEventSender, nodesProvider, widgetsProvider)
        {
            // The search runs during construction, so the round container must already hold a
            // button node with id btn_start.
            _startButton = Container.BfSearch<ButtonNode>(StartButtonId);
            _startButton.Clicked += OnIntroButtonClick;
        }

        private void OnIntroButtonClick()
        {
            IntroButtonClicked();
        }

        public override void Dispose()
        {
            // Detaching first keeps the button from holding a reference back to this view after
            // disposal.
            _startButton.Clicked -= OnIntroButtonClick;
            base.Dispose();
        }
    }
}
