/*
 * Drives the mini-game unlock popup. One "popup" control node holds the show, show_rewards and
 * hide states, and a rewards component is built over that same node. Two text nodes receive a
 * timer string and a main reward amount. When the popup node raises its "showTitleRequired"
 * content event, it is passed on as the ShowTitleRequired C# event.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Ioc.Attributes;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading.Tasks;
using Monosyne.Events;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    [Content(Path = "Bingo/Bingo_HorseRace/mini_game/horse_race_unlock")]
    internal class HorseRaceMinigameUnlockPopupView : UiControl, IHorseRaceMinigameUnlockPopupView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly AbstractTextRendererNode _rewardAmountText;
        /// <summary>
        /// Starts as an empty delegate, so the forwarding lambda can invoke it without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public event Action ShowTitleRequired = () => { };

        public IRewardsComponent RewardsComponent { get; }

        public HorseRaceMinigameUnlockPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var popupNode = rootNode.FindById<ControlNode>("popup");
            // The same node is kept as the state holder, receives the event handler and backs the
            // rewards component, so states, event and rewards all come from one subtree.
            _popupStates = popupNode;

            popupNode.AddEventHandler("showTitleRequired", (e) => ShowTitleRequired());
            _timerText = rootNode.FindById<AbstractTextRendererNode>("timer_text");
            _rewardAmountText = rootNode.FindById<AbstractTextRendererNode>("value");
            RewardsComponent = new RewardsComponent(popupNode);
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");
        public Task ShowRewardsAsync() => _popupStates.ToStateAsync("show_rewards");
        public Task HideAsync() => _popupStates.ToStateAsync("hide");

        /// <summary>
        /// Text is written exactly as given, so the caller formats the timer.
        /// </summary>
        public void SetTimerText(string text) => _timerText.SetText(text);

        public void SetMainRewardAmount(string amount) => _rewardAmountText.SetText(amount);
    }

}
