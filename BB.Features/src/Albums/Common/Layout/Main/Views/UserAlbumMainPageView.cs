/*
 * Main album page for the player's own album. Beyond the base page, it builds an action bar,
 * trophy view and recomplete view from factories on the same root, and forwards "btn_rules" clicks
 * as RulesClicked. The header uses the "title" holder in three states: default with the
 * comma-formatted amount, "win" and "expired". Reset rewinds both completion animations, and
 * ResetProgressAnimatedAsync runs the 100%-to-0% progress animation and returns a task.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Albums.Common.Layout.Common.Views;
using BB.Features.Albums.Common.Layout.Main.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
	internal class UserAlbumMainPageView : AlbumMainPageViewBase, IUserAlbumMainPageView
	{
		/// <summary>
		/// The node and its holder are both looked up by this one id.
		/// </summary>
		private const string TitleNodeId = "title";
		private const string TitleDefaultState = "default";
		private const string TitleWinState = "win";

		public event Action RulesClicked = () => { };

		/// <summary>
		/// Holds the result of a second call to the progress factory; the base class keeps the
		/// instance from its own call, and both are built on the same root.
		/// </summary>
		private readonly IAlbumProgressComponent _albumProgressComponent;
		private readonly IActionBarView _actionBarView;
		private readonly ITrophyView _trophyView;
		private readonly IRecompleteView _recompleteView;

		private readonly AbstractNode _titleNode;
		private readonly IControlComponentHolder _titleHolder;

		public UserAlbumMainPageView(ContainerNode rootNode,
			IHierarchicContentManager contentManager,
			Func<ContainerNode, IActionBarView> actionBarViewFactory,
			Func<ContainerNode, IAlbumProgressComponent> albumProgressComponentFactory,
			Func<ContainerNode, IAlbumRecompleteComponent> albumRecompleteComponentFactory,
			Func<ContainerNode, ITrophyView> trophyViewFactory,
			Func<ContainerNode, IRecompleteView> recompleteViewFactory) : base(rootNode, contentManager, albumProgressComponentFactory, albumRecompleteComponentFactory)
		{
			_albumProgressComponent = albumProgressComponentFactory.Invoke(rootNode);
			_actionBarView = actionBarViewFactory.Invoke(rootNode);
			_trophyView = trophyViewFactory.Invoke(rootNode);
			_recompleteView = recompleteViewFactory.Invoke(rootNode);

			_titleNode = _rootNode.FindById<AbstractNode>(TitleNodeId);
			_titleHolder = _rootNode.FindById<IControlComponentHolder>(TitleNodeId);

			// The friend page hides this button, so only this page raises RulesClicked.
			rootNode.FindById<ButtonNode>("btn_rules").Clicked += () => RulesClicked();
		}

		public IActionBarView ActionBar => _actionBarView;
        public ITrophyView TrophyView => _trophyView;
        public IRecompleteView RecompleteView => _recompleteView;

        public override void SetHeader(long amount)
		{
            _titleHolder.ToState(TitleDefaultState);
			// The amount text is looked up inside the title node, not the whole root.
			var tfAmountNode = _titleNode.FindById<AbstractTextRendererNode>("tf_amount");
			tfAmountNode.SetText(amount.ToCommaSeparatedString());
		}

		public override void SetCompletedHeader()
		{
			_titleHolder.ToState(TitleWinState);
		}

		public override void SetViewOnlyHeader(long amount)
		{
			// The amount is ignored here.
			_titleHolder.ToState("expired");
		}

		public void Reset()
		{
			// Rewinds the animations that ShowCompletedBadge and ShowCompletedAnimation start.
			Content.FindById<IControlComponentHolder>("keep_alives_anim_complete").ToState("reset_anim");
			Content.FindById<IControlComponentHolder>("complete_event_anim").ToState("reset_anim");
		}

		public Task ResetProgressAnimatedAsync()
		{
			// Unlike SetProgress, this returns the animation task so callers can wait for the 4000
			// ms rewind.
			return _albumProgressComponent.ResetAsync();
		}
	}
}
