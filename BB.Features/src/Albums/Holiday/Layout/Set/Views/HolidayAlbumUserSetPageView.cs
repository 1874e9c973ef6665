/*
 * Adds the user-only parts to the holiday set page. These are an action bar view made from the
 * root, and titles that switch between two layouts. The in-progress layout shows the set name and
 * reward amount; the win layout shows the name alone.
 */
using System;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Content;
using BB.Features.Albums.Common.Layout;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    internal class HolidayAlbumUserSetPageView : HolidayAlbumSetPageViewBase, IHolidayAlbumUserSetPageView
    {
        private readonly IActionBarView _actionBar;

        private readonly ContainerNode _titleContainer;
        private readonly ContainerNode _subtitleContainer;

        public HolidayAlbumUserSetPageView(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IAlbumBindingFactory albumBindingFactory,
            Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory,
            Func<ContainerNode, IActionBarView> actionBarViewFactory) :

            base(rootNode, contentManager, albumBindingFactory, albumRecompleteComponentFactory)
        {
            _actionBar = actionBarViewFactory(rootNode);
            // These are the same title_tf and subtitle_tf nodes the base holds as control holders,
            // taken here as containers in which to search for text nodes.
            _titleContainer = rootNode.FindById<ContainerNode>("title_tf");
            _subtitleContainer = rootNode.FindById<ContainerNode>("subtitle_tf");
        }

        public IActionBarView ActionBar
        {
            get { return _actionBar; }
        }

        public void SetAlbumSetTitle(SetViewModel viewModel)
        {
            // Only InProgress sets show the reward. Any other state uses "win", where the name
            // goes into the subtitle's txt node.
            if (viewModel.State == CompletionState.InProgress)
            {
                TitleControl.ToState("title");
                _titleContainer.FindById<AbstractTextRendererNode>("tf_title").SetText(viewModel.Name);

                SubtitleControl.ToState("subtitle");
                // The text nodes are looked up on each call rather than cached in fields.
                _subtitleContainer.FindById<AbstractTextRendererNode>("tf_amount").SetText(viewModel.RewardAmount.ToCommaSeparatedString());
            }
            else
            {
                TitleControl.ToState("win");
                SubtitleControl.ToState("win");
                _subtitleContainer.FindById<AbstractTextRendererNode>("txt").SetText(viewModel.Name);
            }
        }
    }
}
