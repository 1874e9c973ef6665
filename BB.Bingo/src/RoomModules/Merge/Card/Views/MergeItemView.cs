/*
 * Controls one merge item on the card. It sets the item's type graphic, plays its show, upgrade,
 * final-upgrade and final flight animations through the "merge_items_states" control node, and
 * moves it on screen. The shown flag and the ItemShown/ItemUpdated events change only when an
 * awaited animation ends without cancellation. Each flight, upgrade and hide first closes an open
 * tooltip.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Device;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal class MergeItemView : UiControl, IMergeItemView
    {
        /// <summary>
        /// Both events start with empty handlers so they can be raised without subscribers.
        /// </summary>
        public event Action ItemShown = () => { };
        public event Action ItemUpdated = () => { };


        private readonly IControlComponentHolder _itemTypeStates;
        private readonly ControlNode _itemStates;

        public bool IsItemShown { get; private set; }
        public int TypeIndex { get; private set; }
        public ITooltipComponent TooltipComponent { get; }
        public ContainerNode TooltipNode { get; }


        public MergeItemView(InputManager inputManager, ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _itemTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("merge_items");
            _itemStates = rootNode.FindByIdAndVerify<ControlNode>("merge_items_states");

            TooltipNode = _rootNode.FindByIdAndVerify<ContainerNode>("tooltip_cont");
            // All three validation hooks are passed as null, with explicit casts that fix their
            // delegate types.
            TooltipComponent = new TooltipComponent(
                  inputManager,
                  _rootNode.FindByIdAndVerify<ContainerNode>("click_holder"),
                  _rootNode.FindByIdAndVerify<IControlComponentHolder>("tooltip_cont"),
                  enableHandling: (Func<Point, bool>)null,
                  punchPopValidation: (Func<Point, bool>)null,
                  shouldShowValidation: (Func<AbstractPointerEvent, bool>)null);
        }


        public async Task SetAndShowItemAsync(int typeIndex, CancellationToken token)
        {
            // TypeIndex changes before the animation, so it holds the new type even if the show is
            // cancelled, while IsItemShown then stays false.
            TypeIndex = typeIndex;
            _itemTypeStates.ToState($"item_{typeIndex}");

            await _itemStates.ToStateAsync("show", token);
            if (!token.IsCancellationRequested)
            {
                IsItemShown = true;
                ItemShown();
            }
        }

        public void SetPosition(Vector2D position)
        {
            Content.TransformModel.Position = position;
        }

        public Task ShowFinalFlightItemAsync(AbstractNode to, CancellationToken token)
        {
            HideTooltipIfActive();

            // The move runs for the "fly_final" state's duration, so the item arrives as the state
            // animation ends. The wrapping Sequence is started on the control node's frame pulse
            // with the caller's token.
            var parallel = new Parallel(_itemStates.ChangeStateAndWait("fly_final")
                , new LinearMoveFromToObjectAction(Content, Content,
                    to,
                    _itemStates.FindStateDuration("fly_final")));

            return new Sequence(parallel).StartActionAsync(_itemStates.FramePulse, token);
        }

        public void HideItem()
        {
            HideTooltipIfActive();

            _itemStates.ToState("default");
            IsItemShown = false;
        }

        public async Task ShowUpgradeItemAsync(int typeIndex, CancellationToken token)
        {
            HideTooltipIfActive();

            // DrawOrder is raised by one for the animation and lowered again only after an
            // uncancelled finish.
            _itemStates.DrawOrder++;
            await _itemStates.ToStateAsync($"upgrade_{typeIndex}", token);
            if (!token.IsCancellationRequested)
            {
                // Unlike in SetAndShowItemAsync, the type switches only after the upgrade
                // animation completes, just before ItemUpdated fires.
                TypeIndex = typeIndex;
                ItemUpdated();

                _itemStates.DrawOrder--;
            }
        }

        public async Task ShowFinalUpgradeItemAsync(CancellationToken token)
        {
            HideTooltipIfActive();

            _itemStates.DrawOrder++;
            await _itemStates.ToStateAsync("final_anim", token);
            if (!token.IsCancellationRequested)
            {
                _itemStates.DrawOrder--;
            }
        }


        private void HideTooltipIfActive()
        {
            if (TooltipComponent.IsActive)
            {
                TooltipComponent.Hide();
            }
        }
    }
}
