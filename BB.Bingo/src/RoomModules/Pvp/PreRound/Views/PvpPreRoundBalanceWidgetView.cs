/*
 * Pre-round PvP balance widget view. It shows the ticket balance and a per-arena badge state, runs
 * a countdown, and raises Clicked when the badge button is pressed. When the countdown elapses,
 * the rotation becomes static and the arena badge resets.
 */
namespace BB.Bingo.RoomModules.Pvp.PreRound.Views
{
    using System;
    using Assets;
    using ContentSystem.Scenes;
    using Features.Views.Components;
    using Monosyne.Content;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt;
    using MonosyneExt.Utils;

    internal class PvpPreRoundBalanceWidgetView : UiControl, IPvpPreRoundBalanceWidgetView
    {
        private readonly TimerCountdownComponent _timerComponent;

        private readonly AbstractTextRendererNode _balanceTextNode;
        private readonly IControlComponentHolder _maxAvailableArenaStates;
        private readonly IControlComponentHolder _rotationStates;

        public PvpPreRoundBalanceWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _balanceTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_balance");
            _maxAvailableArenaStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("new_item_states");
            _rotationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("rotation_states");

            _timerComponent = new TimerCountdownComponent(rootNode);
            _timerComponent.OnElapsed += OnTimerElapsed;
            // The view takes ownership of the timer component, tying it to its own lifetime.
            AddOwnership(_timerComponent);

            // Forwards the badge click. Clicked starts with an empty handler, so Invoke has a
            // target even with no subscribers.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("badge").Clicked += () => Clicked.Invoke();
        }

        public event Action Clicked = () => { };

        public ITimerCountdownComponent TimerComponent => _timerComponent;

        public void SetBalance(int balance)
        {
            _balanceTextNode.SetText(balance.ToCommaSeparatedString());
        }

        public void ShowMaxAvailableArena(int arenaId)
        {
            // For example, arena 3 selects the state "new_item_3".
            _maxAvailableArenaStates.ToState($"new_item_{arenaId}");
        }

        public void HideAvailableArena()
        {
            _maxAvailableArenaStates.ToState("default");
        }

        /// <summary>
        /// After ending the timer, the rotation switches to static and the arena badge returns to
        /// "default".
        /// </summary>
        private void OnTimerElapsed()
        {
            _timerComponent.OnEnded();
            _rotationStates.ToState("timer_static");
            _maxAvailableArenaStates.ToState("default");
        }
    }
}
