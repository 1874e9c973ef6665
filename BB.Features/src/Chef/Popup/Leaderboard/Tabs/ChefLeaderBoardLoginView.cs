/*
 * Wraps the leaderboard login layout and forwards clicks of its fb_connect button as
 * LoginButtonClicked. It also lets callers block the root node's events for a scope.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Core.Utils;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets.Containers;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefLeaderBoardLoginView : UiControl, IChefLeaderBoardLoginView
    {
        public event Action LoginButtonClicked = () => { };

        public ChefLeaderBoardLoginView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            rootNode.FindByIdAndVerify<Monosyne.Scene.V3.Widgets.AbstractButtonNode>(
                    "fb_connect")
                .Clicked += () => LoginButtonClicked();
        }

        /// <summary>
        /// Sets the block at once and returns a handle whose disposal clears it. Calls are not
        /// counted, so disposing an inner handle also clears an outer block.
        /// </summary>
        public IDisposable BlockEvents()
        {
            _rootNode.BlockEvents = true;
            return new Disposable(() => { _rootNode.BlockEvents = false; });
        }
    }
}
