/*
 * Base popup for bingo mini-game views, plus a showing behaviour that runs the view's own show and
 * hide animations. The view ignores the back button, raises MiniGameShowed after the popup's own
 * OnShowed work, caches its frame pulse from the root node, and looks up an optional promo timer
 * holder by id. The behaviour adds one animation part ahead of the base show or hide parts, with
 * the dimmer used on both.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.MiniGame.Common
{
	internal abstract class BingoMiniGameViewBase : Popup<Unit>, IBingoMiniGameView
	{
		private const string PromoTimerHolderId = "promotimer_ph";

		private IFramePulse _framePulse;

		#region public event

		/// <summary>
		/// Starts with an empty handler, so Invoke never needs a null check.
		/// </summary>
		public event Action MiniGameShowed = () => { };

		#endregion

		protected BingoMiniGameViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			IgnoreBackButton();
		}

		#region public properties

		/// <summary>
		/// Fetched from the root node on first use and reused afterwards.
		/// </summary>
		public IFramePulse FramePulse => _framePulse ?? (_framePulse = _rootNode.GetFramePulse());

		#endregion

		#region public methods

		#region IBingoMiniGameView

		public bool TryGetPromoTimerViewHolder(out ContainerNode holder)
		{
			// A null result means the layout has no promo timer slot, and the caller then skips
			// the badge.
			holder = Content.FindById<ContainerNode>(PromoTimerHolderId);
			return holder != null;
		}

		#endregion
		
		public abstract Task ShowAnimatedAsync();

		public abstract Task HideAnimatedAsync();

		#endregion

		#region overrides

		protected override void OnShowed()
		{
			base.OnShowed();
			MiniGameShowed.Invoke();
		}

		#endregion
	}

	public class MiniGameGenericShowingBehavior : GenericShowingBehavior
	{
		#region private vars 

		private readonly IBingoMiniGameView _view;

		#endregion

		internal MiniGameGenericShowingBehavior(IBingoMiniGameView view)
		{
			_view = view;
			ShowOptions = ShowingBehaviorOptions.WithDimmer;
			HideOptions = ShowingBehaviorOptions.WithDimmer;
		}

		#region overrides

		protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			var showAnimation = new PartBehavior(view, () => { }, _view.ShowAnimatedAsync, () => { });
			builder.AddPart(showAnimation);
			base.OnBuildShow(builder, view, child);
		}

		protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
		{
			var showAnimation = new PartBehavior(view, () => { }, _view.HideAnimatedAsync, () => { });
			builder.AddPart(showAnimation);
			base.OnBuildHide(builder, view, child);
		}

		#endregion
	}
}
