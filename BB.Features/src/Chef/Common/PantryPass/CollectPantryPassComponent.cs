/*
 * Binds a pantry pass collect panel. It forwards its two buttons as the PickNowClicked and
 * PickLaterClicked events, and writes the amount, the tier and the remaining time into nodes found
 * by id at construction.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Settings;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Ioc;

namespace BB.Features.Chef.Common.PantryPass
{
    public class CollectPantryPassComponent : ICollectPantryPassComponent
    {
        private readonly AbstractTextRendererNode _amountNode;
        private readonly AbstractTextRendererNode _timerNode;
        private readonly IControlComponentHolder _tiersStateHolder;

        /// <summary>
        /// Both events start with empty handlers, so the button callbacks can raise them without
        /// subscribers.
        /// </summary>
        public event Action PickNowClicked = () => {};
        public event Action PickLaterClicked = () => {};

        public CollectPantryPassComponent(ContainerNode rootNode)
        {
            var pickNowButton = rootNode.FindById<AbstractButtonNode>("btn_pick_now");
            pickNowButton.Clicked += () => PickNowClicked();

            var pickLaterButton = rootNode.FindById<AbstractButtonNode>("btn_pick_later");
            pickLaterButton.Clicked += () => PickLaterClicked();

            _amountNode = rootNode.FindById<AbstractTextRendererNode>("tf_pp");
            _timerNode = rootNode.FindById<AbstractTextRendererNode>("tf_time");
            _tiersStateHolder = rootNode.FindById<IControlComponentHolder>("tiers");
        }

        public void SetAmount(int amount) => _amountNode.SetText(amount.ToString());

        /// <summary>
        /// For example, tier 3 asks the tier holder for the state "tier_3" through ToStateSafe.
        /// </summary>
        public void SetTier(int tierId) => _tiersStateHolder.ToStateSafe($"tier_{tierId}");

        /// <summary>
        /// The time is written in major and minor units, using the DenyZero formatter setting.
        /// </summary>
        public void SetDuration(TimeSpan duration) => _timerNode.SetText(duration.ToMajorAndMinorDescriptionString(TimeFormatter.Settings.DenyZero));

    }
}
