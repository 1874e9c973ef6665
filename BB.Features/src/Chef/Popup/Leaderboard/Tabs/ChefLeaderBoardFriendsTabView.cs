/*
 * Wraps the friends tab layout and raises InviteButtonClicked whenever its btn_invite button is
 * clicked; the verified lookup happens once, in the constructor.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets.Containers;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderBoardFriendsTabView : UiControl, IChefLeaderBoardFriendsTabView
    {
        /// <summary>
        /// Starts with an empty handler, so raising it with no subscribers does not throw a null
        /// reference.
        /// </summary>
        public event Action InviteButtonClicked = () => { };

        public ChefLeaderBoardFriendsTabView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(
                rootNode,
                contentManager)
        {
            rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>(
                    "btn_invite")
                .Clicked += () => InviteButtonClicked();
        }
    }
}
