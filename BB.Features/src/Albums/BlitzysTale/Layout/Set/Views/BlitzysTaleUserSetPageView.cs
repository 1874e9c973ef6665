/*
 * Adds the set title to the shared set page view for the user's own album. An incomplete set shows
 * the subtitle state with the set name and its reward amount, formatted by ToCommaSeparatedString.
 * Any other state shows the win state with only the name. The text nodes are looked up by id
 * inside the subtitle container on every call, and the two states write the name into different
 * nodes.
 */
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Features.Albums.Common.Layout;
using System;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt.Utils;
using BB.MonosyneExt;
using BB.Utils;
using BB.Features.Utils;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Views;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Views
{
    internal class BlitzysTaleUserSetPageView : BlitzysTaleSetPageViewBase, IBlitzysTaleUserSetPageView
    {
        private readonly ContainerNode _subtitleContainer;

        public BlitzysTaleUserSetPageView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAlbumBindingFactory albumBindingFactory,
            Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory
        ) : base(rootNode, contentManager, albumBindingFactory, albumRecompleteComponentFactory)
        {
            _subtitleContainer = rootNode.FindById<ContainerNode>("subtitle_tf");
        }

        public void SetAlbumSetTitle(SetViewModel viewModel)
        {
            if (viewModel.State == CompletionState.Incomplete)
            {
                SubtitleControl.ToState("subtitle");
                _subtitleContainer.FindById<AbstractTextRendererNode>("txt_0").SetText(viewModel.Name);
                _subtitleContainer.FindById<AbstractTextRendererNode>("tf_amount").SetText(viewModel.RewardAmount.ToCommaSeparatedString());
            }
            else
            {
                SubtitleControl.ToState("win");
                _subtitleContainer.FindById<AbstractTextRendererNode>("txt").SetText(viewModel.Name);
            }
        }
    }
}
