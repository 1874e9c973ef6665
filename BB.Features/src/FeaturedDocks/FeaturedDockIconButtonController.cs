/*
 * Shows one dock icon. On every icon context update it releases the old wrapper, builds a new one
 * for the context's item and listens for its clicks. A click goes out as a bubbling
 * FeaturedDockItemClickedEvent. Between start and stop, it also follows the aggregator's show and
 * hide icon requests by making the wrapper appear or disappear. Subclasses can change how the
 * wrapper is built or what a click does through the two virtual methods.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Handles dock item
	/// </summary>
	public class FeaturedDockIconButtonController : FeaturedDockIconControllerBase
	{
		/// <summary>
		/// Replaced on each context update, so a click reports the item that is current at that
		/// moment.
		/// </summary>
		protected Item Item;

		private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
		private readonly IDockIconWrapperFactory _iconWrapperFactory;

		private IDockIconWrapper _iconWrapper;

		public FeaturedDockIconButtonController(
			Parameters parameters,
			IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder,
			FeaturedDockEventAggregator featuredDockEventAggregator,
			IDockIconWrapperFactory iconWrapperFactory)
			: base(parameters, iconContextProvidersHolder)
		{
			_featuredDockEventAggregator = featuredDockEventAggregator;
			_iconWrapperFactory = iconWrapperFactory;
		}

		public override bool HasFastInitialization => true;

		#region Events

		protected override void OnStart()
		{
			base.OnStart();

			// These handlers stay attached only until OnStop, which removes them before stopping
			// the base.
			_featuredDockEventAggregator.ShowCollapsedFeaturedDockIconsRequested.Subscribe(OnShowCollapsedFeaturedDockIconsRequested);

			_featuredDockEventAggregator.HideCollapsedFeaturedDockIconsRequested.Subscribe(OnHideCollapsedFeaturedDockIconsRequested);
		}

		protected override void OnStop()
		{
			_featuredDockEventAggregator.ShowCollapsedFeaturedDockIconsRequested.Unsubscribe(OnShowCollapsedFeaturedDockIconsRequested);

			_featuredDockEventAggregator.HideCollapsedFeaturedDockIconsRequested.Unsubscribe(OnHideCollapsedFeaturedDockIconsRequested);

			base.OnStop();
		}

		/// <summary>
		/// The click handler is removed before disposal, so the disposed wrapper can no longer
		/// reach this controller.
		/// </summary>
		protected override void OnDispose()
		{
			if (_iconWrapper != null)
			{
				_iconWrapper.IconClicked -= OnIconClicked;

				_iconWrapper.Dispose();
			}

			base.OnDispose();
		}

		protected override void OnIconContextUpdated(FeaturedDockIconContext context)
		{
			if (_iconWrapper != null)
			{
				// The old wrapper is released before the new one is created, so only one wrapper
				// per controller delivers clicks.
				_iconWrapper.IconClicked -= OnIconClicked;
				_iconWrapper.Dispose();
			}

			Item = context.Item;

			_iconWrapper = CreateIconWrapper(Canvas, Item, context.IconComponent);

			_iconWrapper.IconClicked += OnIconClicked;
		}

		#endregion

		protected virtual IDockIconWrapper CreateIconWrapper(ContainerNode root, Item item,
			IFeaturedDockIconComponent iconComponent)
		{
			return _iconWrapperFactory.Create(root, item, iconComponent);
		}

		protected virtual void OnIconClicked()
		{
			DispatchBubblingEvent(new FeaturedDockItemClickedEvent(Item));
		}

		#region Private methods

		private void OnShowCollapsedFeaturedDockIconsRequested()
		{
			// This expects a context update to have created the wrapper already.
			_iconWrapper.Appear();
		}

		private void OnHideCollapsedFeaturedDockIconsRequested()
		{
			_iconWrapper.Disappear();
		}

		#endregion
	}
}
