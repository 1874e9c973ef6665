/*
 * Binds the leaderboard popup's tab strip to the scene graph. The constructor looks up every node
 * it needs by id. It then turns clicks on the three tab buttons, and horizontal swipes on a
 * separate swipe button, into the TabClicked and Swiped events. Listeners decide which tab to show
 * and push the result back through SetActiveTab, SetChefClass and the level-up indication methods,
 * which only switch named states on the looked-up holders. TabContentPlaceholder is exposed so
 * callers can put tab content into it.
 */
using System;
using BB.Assets;
using BB.UI.ModelView;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using Monosyne;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderBoardTabsComponent : IChefLeaderBoardTabsComponent
    {
        private const string ActiveStateName = "active";
        private const string InactiveStateName = "inactive";

        private readonly IControlComponentHolder _globalTabStates;
        private readonly IControlComponentHolder _friendsTabStates;
        private readonly IControlComponentHolder _chefClassTabStates;
        private readonly IControlComponentHolder _chefClassIconStates;
        private readonly IControlComponentHolder _chefClassLevelUpIndicationStates;
        private readonly ContainerNode _chefClassIconPlaceholder;

        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check, even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<ChefLeaderBoardTabType> TabClicked = _ => { };
        public event Action<SwipeDirection> Swiped = _ => { };

        public ChefLeaderBoardTabsComponent(ContainerNode rootNode, ScreenSettings screenSettings)
        {
            _globalTabStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tabs_btn_1_states");
            _friendsTabStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tabs_btn_2_states");
            _chefClassTabStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tabs_btn_3_states");
            // The icon states and the icon placeholder are the same "chef_class" node, looked up
            // once as a state holder and once as a container. The container is only used to
            // compute ChefClassIconWorldPosition.
            _chefClassIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("chef_class");
            _chefClassIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("chef_class");
            _chefClassLevelUpIndicationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("indication_level_up");

            TabContentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("common_ph");

            var swipeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("swipe_btn");
            // The handler is built with the screen's resolution height; Next is reported as a
            // right swipe and Previous as a left swipe.
            var swipeHandler = new HorizontalSwipeHandler(screenSettings.ResolutionHeight);
            swipeButton.AttachSwipeHandler(swipeHandler);
            swipeHandler.Next += () => Swiped(SwipeDirection.Right);
            swipeHandler.Previous += () => Swiped(SwipeDirection.Left);

            rootNode.FindByIdAndVerify<AbstractButtonNode>("tabs_btn_1").Clicked += () => TabClicked(ChefLeaderBoardTabType.Global);
            rootNode.FindByIdAndVerify<AbstractButtonNode>("tabs_btn_2").Clicked += () => TabClicked(ChefLeaderBoardTabType.Friends);
            rootNode.FindByIdAndVerify<AbstractButtonNode>("tabs_btn_3").Clicked += () => TabClicked(ChefLeaderBoardTabType.ChefClass);
        }

        public ContainerNode TabContentPlaceholder { get; }
        /// <summary>
        /// World position of the icon container's local origin, recomputed on every read so it
        /// follows layout or animation changes.
        /// </summary>
        public Vector2D ChefClassIconWorldPosition => _chefClassIconPlaceholder.CalculateLocalToWorld(Vector2D.Zero);

        public void SetActiveTab(ChefLeaderBoardTabType tabType)
        {
            // Each holder is set independently. Global, Friends or ChefClass leaves exactly one
            // tab "active", and any other value, such as Unknown, leaves all three "inactive".
            _globalTabStates.ToState(tabType == ChefLeaderBoardTabType.Global ? ActiveStateName : InactiveStateName);
            _friendsTabStates.ToState(tabType == ChefLeaderBoardTabType.Friends ? ActiveStateName : InactiveStateName);
            _chefClassTabStates.ToState(tabType == ChefLeaderBoardTabType.ChefClass ? ActiveStateName : InactiveStateName);
        }

        public void SetChefClass(int chefClassId)
        {
            // The id is used as is in the state name, so 3 selects the state "class_3".
            _chefClassIconStates.ToState($"class_{chefClassId}");
        }

        public void ShowChefClassLevelUpIndication()
        {
            _chefClassLevelUpIndicationStates.ToState("show");
        }

        public void HideChefClassLevelUpIndication()
        {
            _chefClassLevelUpIndicationStates.ToState("hide");
        }
    }
}
