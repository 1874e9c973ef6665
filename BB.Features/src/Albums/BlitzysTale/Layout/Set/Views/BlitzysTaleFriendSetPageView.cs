/*
 * Adds the set title to the shared set page view for a friend's album. The name text node is found
 * once in the constructor, inside the subtitle container. On each call the view switches the
 * subtitle control to a friend state, then writes the set name. One state is for an incomplete set
 * and the other for any other state.
 */
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Features.Albums.Common.Layout;
using System;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;
using BB.Features.Albums.Common.Models;
using BB.Features.Utils;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Views;
using BB.Features.Albums.Common.Layout.Set.Views;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal class BlitzysTaleFriendSetPageView : BlitzysTaleSetPageViewBase, IBlitzysTaleFriendSetPageView
    {
        private readonly AbstractTextRendererNode _titleText;

        public BlitzysTaleFriendSetPageView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAlbumBindingFactory albumBindingFactory,
            Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory
        ) : base(rootNode, contentManager, albumBindingFactory, albumRecompleteComponentFactory)
        {
            ContainerNode subTitleContainer = rootNode.FindById<ContainerNode>("subtitle_tf");

            _titleText = subTitleContainer.FindById<AbstractTextRendererNode>("tf_name");
        }

        public void SetAlbumSetTitle(SetViewModel viewModel)
        {
            // Both branches write the same name and differ only in subtitle state, so every state
            // other than Incomplete shows the friend win look.
            if (viewModel.State == CompletionState.Incomplete)
            {
                SubtitleControl.ToState("friend_subtitle");
                _titleText.SetText(viewModel.Name);
            }
            else
            {
                SubtitleControl.ToState("friend_win");
                _titleText.SetText(viewModel.Name);
            }
        }
    }
}
