/*
 * Fills a tooltip that lists up to four event entries. It resolves four item containers and four
 * description texts, pairs them into EventDetailsView objects, and picks a tooltip state from the
 * number of events. ShowWithEventInfo shows the tooltip at a node and then sends the state for the
 * event count; hiding raises TooltipHid and returns the tooltip to its default state. The
 * constructor reads the item and text fields, so InitializeComponents must have set them before
 * its body runs.
 */
using System;
using System.Threading.Tasks;

using BB.Assets;
using Monosyne.Content;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using BB.UI;
using BB.Features.Badges.Views;
using BB.Features.Badges;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    [PackageAttributes.SceneResourceAttribute("builtin/features/badges/event", "tooltip.object")]
    internal class EventsTooltip : OneWayTooltip, IEventsTooltip
    {
        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does not throw.
        /// </summary>
        public event Action TooltipHid = delegate { };

        /// <summary>
        /// Index i pairs item_i with txt_dsc_i, for i from 0 to 3.
        /// </summary>
        public EventDetailsView[] EventItems { get; }

        private readonly Action[] _showStates;

        private ControlNode _tooltip;
        private MultilineBitmapTextNode _txt_dsc_0;
        private MultilineBitmapTextNode _txt_dsc_1;
        private ContainerNode _item_1;
        private ContainerNode _item_0;
        private MultilineBitmapTextNode _txt_dsc_2;
        private ContainerNode _item_2;
        private MultilineBitmapTextNode _txt_dsc_3;
        private ContainerNode _item_3;

        public EventsTooltip(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            InputManager inputManager) : base(rootNode, contentManager, inputManager)
        {

            EventItems = new[]
            {
                new EventDetailsView(_item_0, _txt_dsc_0),
                new EventDetailsView(_item_1, _txt_dsc_1),
                new EventDetailsView(_item_2, _txt_dsc_2),
                new EventDetailsView(_item_3, _txt_dsc_3)
            };

            // Indexed by event count minus one: one event uses default, and two to four events use
            // the matching show state.
            _showStates = new Action[]
            {
                Tooltip_Default,
                Tooltip_Show2items,
                Tooltip_Show3items,
                Tooltip_Show4items
            };
        }

        public void ShowWithEventInfo(ContainerNode node, EventsInfoModel model)
        {
            // Show runs before the state is chosen. The count comes from model.Events.Length, not
            // from the number of EventItems.
            Show(node);
            ShowEventsDetails(model.Events.Length);
        }

        protected override void OnHide()
        {
            // Subscribers are notified before the tooltip returns to default.
            TooltipHid();
            HideEventsDetails();
        }

        protected override Rectangle GetBoundingRect() => _rootNode.BoundingRect;

        private void ShowEventsDetails(int count)
        {
            // Counts above four are clamped to the last state: a count of 7 gives Math.Min(6, 3) =
            // 3, which is Show4items. A count of 0 gives index -1 and throws
            // IndexOutOfRangeException.
            _showStates[Math.Min(count - 1, _showStates.Length - 1)]();
        }

        private void HideEventsDetails()
        {
            Tooltip_Default();
        }

        /// <summary>
        /// Through _showStates, only default and the non-static show states can be reached.
        /// </summary>
        private void Tooltip_Default() => _tooltip.StateMachine.SendEvent("default");
        private Task Tooltip_Default_Async() => SendEventAsync(_tooltip, "default");
        private void Tooltip_Show2items() => _tooltip.StateMachine.SendEvent("show_2items");
        private Task Tooltip_Show2items_Async() => SendEventAsync(_tooltip, "show_2items");
        private void Tooltip_Show2itemsStatic() => _tooltip.StateMachine.SendEvent("show_2items_static");
        private Task Tooltip_Show2itemsStatic_Async() => SendEventAsync(_tooltip, "show_2items_static");
        private void Tooltip_Show3items() => _tooltip.StateMachine.SendEvent("show_3items");
        private Task Tooltip_Show3items_Async() => SendEventAsync(_tooltip, "show_3items");
        private void Tooltip_Show3itemsStatic() => _tooltip.StateMachine.SendEvent("show_3items_static");
        private Task Tooltip_Show3itemsStatic_Async() => SendEventAsync(_tooltip, "show_3items_static");
        private void Tooltip_Show4items() => _tooltip.StateMachine.SendEvent("show_4items");
        private Task Tooltip_Show4items_Async() => SendEventAsync(_tooltip, "show_4items");
        private void Tooltip_Show4itemsStatic() => _tooltip.StateMachine.SendEvent("show_4items_static");
        private Task Tooltip_Show4itemsStatic_Async() => SendEventAsync(_tooltip, "show_4items_static");

        /// <summary>
        /// tooltip is found first from _rootNode, and every item and text node is searched for
        /// inside it.
        /// </summary>
        protected override void InitializeComponents()
        {
            _tooltip = _rootNode.FindById<ControlNode>("tooltip");
            _txt_dsc_0 = _tooltip.FindById<MultilineBitmapTextNode>("txt_dsc_0");
            _txt_dsc_1 = _tooltip.FindById<MultilineBitmapTextNode>("txt_dsc_1");
            _item_1 = _tooltip.FindById<ContainerNode>("item_1");
            _item_0 = _tooltip.FindById<ContainerNode>("item_0");
            _txt_dsc_2 = _tooltip.FindById<MultilineBitmapTextNode>("txt_dsc_2");
            _item_2 = _tooltip.FindById<ContainerNode>("item_2");
            _txt_dsc_3 = _tooltip.FindById<MultilineBitmapTextNode>("txt_dsc_3");
            _item_3 = _tooltip.FindById<ContainerNode>("item_3");

            base.InitializeComponents();
        }
    }
}
