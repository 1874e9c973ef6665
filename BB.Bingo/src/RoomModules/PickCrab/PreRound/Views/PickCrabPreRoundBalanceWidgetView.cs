/*
 * Binds the balance widget to its scene nodes. A text node shows the balance, a button node raises
 * Clicked, and a countdown timer is created over the same root.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.PickCrab.PreRound.Views
{
    internal class PickCrabPreRoundBalanceWidgetView : UiControl, IPickCrabPreRoundBalanceWidgetView
    {
        private readonly AbstractTextRendererNode _balanceTextNode;

        /// <summary>
        /// The empty default handler lets the button forward clicks without a null check.
        /// </summary>
        public event Action Clicked = () => { };

        public PickCrabPreRoundBalanceWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");

            TimerComponent =
                new TimerCountdownComponent(rootNode, null);

            // The timer is registered with this view through AddOwnership.
            AddOwnership(TimerComponent);

            var buttonNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("badge");

            buttonNode.Clicked += () => Clicked();
        }

        public ITimerCountdownComponent TimerComponent { get; }

        public void SetBalance(int balance) =>
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
    }
}
