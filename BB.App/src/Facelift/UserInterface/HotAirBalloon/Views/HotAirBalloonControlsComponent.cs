/*
 * Binds the balloon's control widgets, found by id in a node tree, to the calls the content
 * controller makes: page dots, arrows, a red-dot counter and a horizontally paged scroll area.
 * Widgets are switched by named states, and swipes from the scroll area's swipe handler surface as
 * the Swiped event.
 */
namespace BB.App.Facelift.UserInterface.HotAirBalloon.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using UI.ScrollBehavior;
    using Monosyne.Components;
    using Monosyne.Input;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;

    public class HotAirBalloonControlsComponent : IHotAirBalloonControlsComponent
    {
        /// <summary>
        /// Initialized with an empty handler so raising it without subscribers cannot throw a null
        /// reference.
        /// </summary>
        public event Action<SwipeDirection> Swiped = a => { };

        private readonly IControlComponentHolder _pagesControlStates;
        private readonly IControlComponentHolder _arrowRightStates;
        private readonly IControlComponentHolder _arrowLeftStates;
        private readonly List<IControlComponentHolder> _dotsNodes;
        private readonly IControlComponentHolder _redDotNotificationStates;
        private readonly AbstractTextRendererNode _redDotNotificationText;
        private readonly ScrollAreaNode _scrollAreaNode;

        public HotAirBalloonControlsComponent(AbstractNode root, Assets.ScreenSettings screenSettings)
        {
            _redDotNotificationStates = root.FindByIdAndVerify<IControlComponentHolder>("rdn_stm");
            _redDotNotificationText = root.FindByIdAndVerify<AbstractTextRendererNode>("rdn_count");
            _pagesControlStates = root.FindByIdAndVerify<IControlComponentHolder>("pages_control");
            _arrowRightStates = root.FindByIdAndVerify<IControlComponentHolder>("arrow_stm_right");
            _arrowLeftStates = root.FindByIdAndVerify<IControlComponentHolder>("arrow_stm_left");
            // Dot nodes are collected by numbered id starting at 1; their count sets
            // MaxDotsOnPageNumber, and list position 0 is the first dot.
            _dotsNodes = root.FindByIndexFormat<IControlComponentHolder>("dot_stm_{0}", 1).ToList();
            
            var swipeHandler = new HorizontalSwipeHandler(screenSettings.ResolutionHeight);
            // Next maps to a left swipe, which the content controller treats as advance, and
            // Previous to a right swipe, which goes back.
            swipeHandler.Next += () => Swiped(SwipeDirection.Left);
            swipeHandler.Previous += () => Swiped(SwipeDirection.Right);

            _scrollAreaNode = root.FindByIdAndVerify<ScrollAreaNode>("scroll_node_ph");
            _scrollAreaNode.ScrollBehaviour = new HorizontalPaginalScrollBehaviour(root.Game.FramePulse, 
                                                                                    new Paginator(), 
                                                                                    swipeHandler);
        }

        public int MaxDotsOnPageNumber => _dotsNodes.Count;

        public void ShowRightArrow()
        {
            // Arrows use the same "dot_active" and "dot_inactive" state names as the dots.
            _arrowRightStates.ToState("dot_active");
        }

        public void ShowLeftArrow()
        {
            _arrowLeftStates.ToState("dot_active");
        }

        public void HideRightArrow()
        {
            _arrowRightStates.ToState("dot_inactive");
        }

        public void HideLeftArrow()
        {
            _arrowLeftStates.ToState("dot_inactive");
        }

        public void ShowPagesDots(int count)
        {
            // The state name comes from the count, e.g. 3 selects "3_dot"; the content controller
            // passes a count between 1 and the number of dot nodes.
            _pagesControlStates.ToState($"{count}_dot");
        }

        public void SetActiveDotByIndex(int index)
        {
            // All dots go inactive first so only one ends active; index must be below the dot
            // count.
            _dotsNodes.ForEach(n => n.ToState("dot_inactive"));
            _dotsNodes[index].ToState("dot_active");
        }

        public void AddContentToSwipeContainer(AbstractNode node)
        {
            _scrollAreaNode.AddContent(node);
        }

        public void RemoveContentFromSwipeContainer(AbstractNode node)
        {
            // Removed content is hidden, not disposed; the content controller disposes the spot
            // views when it stops.
            _scrollAreaNode.RemoveContent(node, ComponentRemoveMode.HideContent);
        }
        
        public void ShowRedDotNotification()
        {
            _redDotNotificationStates.ToState("shown");
        }

        public void HideRedDotNotification()
        {
            _redDotNotificationStates.ToState("empty");
        }

        public void SetRedDotNotificationText(string value)
        {
            _redDotNotificationText.SetText(value);
        }
    }
}
