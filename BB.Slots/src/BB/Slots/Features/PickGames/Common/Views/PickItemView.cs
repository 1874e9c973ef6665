/*
 * Wraps one pick button. It finds the ctrl and rnd executors, the win_type controls and the
 * txt_win_amount texts under the button node. WithModel then switches the win_type controls to the
 * state for the item's action and writes the reward amount into the texts. Item events are posted
 * through this item's own executors on the button's frame pulse. Enabling, disabling, picking and
 * dimming are passed straight to the button view.
 */
namespace BB.Slots.Features.PickGames.Common.Views
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using BB.MonosyneExt;
    using BB.MonosyneExt.Utils;
    using BB.Slots.Features.PickGames.Common.Models;
    using BB.Slots.Features.PickGames.Common.Utils;
    using BB.Utils;

    using JetBrains.Annotations;

    using Monosyne.Scene.V3;

    internal class PickItemView : IPickItemView
    {
        #region FROZEN

        protected readonly ControlNode[] WinTypeControls;

        protected readonly AbstractTextRendererNode[] WinAmountTexts;

        protected readonly List<AbstractEventExecutor> Executors;

        protected readonly IPickButtonView Button;

        #endregion

        public PickItemView([NotNull] IPickButtonView button)
        {
            Button = button;
            // Node is the button's own node, so the item view and the button share one scene
            // subtree.
            Node = button.Button;

            // Only nodes under this button are searched, so each item gets its own executors,
            // separate from those of the game view.
            var controlNodes = ControlNodesUtils.GetNodesWithPostfixes(button.Button, "ctrl", "rnd");
            Executors = new List<AbstractEventExecutor>();

            var controlEventExecutors = ControlNodesUtils.AppendControlEventExecutors(controlNodes["ctrl"]);
            Executors.AddRange(controlEventExecutors);

            var randomEventExecutors = ControlNodesUtils.AppendRandomEventExecutors(controlNodes["rnd"]);
            Executors.AddRange(randomEventExecutors);

            WinTypeControls = ControlNodesUtils.FindNodesWithoutPostfixes<ControlNode>(
                button.Button,
                "win_type",
                NodeNaming.AllPostfixes);

            // Every text with id txt_win_amount under the button receives the same amount.
            WinAmountTexts = button.Button.FindAllById<AbstractTextRendererNode>("txt_win_amount")
                .ToArray();
        }

        public PickItemModel Model { get; private set; }

        [NotNull]
        public ContainerNode Node { get; }

        /// <inheritdoc />
        public virtual IPickItemView WithModel(PickItemModel model)
        {
            Model = model;
            
            SetWinType(model);

            SetWinnings(model);

            return this;
        }

        /// <inheritdoc />
        public virtual Task SendItemEventAsync(string eventName)
        {
            var controlEvent = new ControlEvent("ItemEvent", CommonEventNames.GetItemEventName(eventName));
            // The event is posted on the button node rather than the game root, so only this
            // item's executors handle it.
            return ControlNodesUtils.PostControlEventAsync(Button.Button, Executors, controlEvent, Button.Button.FramePulse);
        }

        /// <inheritdoc />
        public virtual void Enable()
        {
            Button.Enable();
        }

        /// <inheritdoc />
        public virtual void Disable(bool unsubscribeOnly)
        {
            Button.Disable(unsubscribeOnly);
        }

        /// <inheritdoc />
        public virtual void Static()
        {
            Button.Static();
        }

        /// <inheritdoc />
        public virtual Task PickAsync()
        {
            return Button.PickAsync();
        }

        /// <inheritdoc />
        public virtual Task DimAsync()
        {
            return Button.DimAsync();
        }

        protected virtual void SetWinType(PickItemModel model)
        {
            // Actions that are missing from the mapping leave the win_type controls unchanged.
            if (PickActionEventsMapping.Mapping.TryGetValue(model.Action, out var eventCategory))
            {
                var stateEvent = CommonEventNames.GetItemEventName(eventCategory);
                foreach (var control in WinTypeControls)
                {
                    // Controls that lack the state are skipped, so a scene can give the state to
                    // only some of its win_type controls.
                    if (control.HasState(stateEvent))
                    {
                        control.ToState(stateEvent);
                    }
                }
            }
        }

        /// <summary>
        /// Устанавливает количество выигранного приза
        /// В нормальной рабочей ситуации на каждой пик-кнопке выигрывается только одна награда
        /// Отрисовать можно только одну награду: первую из PayingRewardTypes.Collection, которая есть в наградах модели.
        /// Если больше одной награды не выводить, будет соблюдено требование показывать игроку только то, что он может получить реально на основе текущей ставки
        /// </summary>
        /// <param name="model">Модель данных</param>
        protected virtual void SetWinnings(PickItemModel model)
        {
            // With no rewards, the texts keep whatever they showed before.
            if (model.Rewards.IsNullOrEmpty())
            {
                return;
            }

            // The loop runs over PayingRewardTypes.Collection, not over model.Rewards, so the
            // collection's order decides which reward is shown. If it lists type A before type B
            // and both are present, only A's amount is written.
            foreach (var rewardTypeToSet in PayingRewardTypes.Collection)
            {
                if (model.Rewards.TryGetValue(rewardTypeToSet, out var amountToSet))
                {
                    ControlNodesUtils.ChangeTexts(WinAmountTexts, amountToSet.DisplayAmount.ToCommaSeparatedString());
                    return;
                }
            }
        }

        /// <summary>
        /// Releases nothing of its own.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
