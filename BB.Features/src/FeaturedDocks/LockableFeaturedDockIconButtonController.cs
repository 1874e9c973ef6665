/*
 * Extends the dock icon button controller for icons that can be locked. It keeps the lockable
 * wrapper built by the base factory method and subscribes to that wrapper's IconUnlocked event
 * after every context update. When the event fires, it raises FeatureIconUnlocked with the item
 * type on the event aggregator. Clicks go to the first custom handler that accepts the item,
 * otherwise to the base behaviour.
 */
using System.Linq;
using BB.Features.FeaturedDocks.Composition;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedDocks
{
	internal class LockableFeaturedDockIconButtonController : FeaturedDockIconButtonController
	{
		private readonly IFeaturedDockCustomClickHandler[] _customClickHandlers;
		private ILockableDockIconWrapper _iconWrapper;
		private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

		public LockableFeaturedDockIconButtonController(Parameters parameters, IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder, FeaturedDockEventAggregator featuredDockEventAggregator, IDockIconWrapperFactory iconWrapperFactory, IFeaturedDockCustomClickHandler[] customClickHandlers) : base(parameters, iconContextProvidersHolder, featuredDockEventAggregator, iconWrapperFactory)
		{
			_featuredDockEventAggregator = featuredDockEventAggregator;
			_customClickHandlers = customClickHandlers;
		}
		
		/// <summary>
		/// The handler is detached before base disposal, so the wrapper no longer calls into a
		/// disposed controller.
		/// </summary>
		protected override void OnDispose()
		{
			if (_iconWrapper != null)
			{
				_iconWrapper.IconUnlocked -= OnIconUnlocked;
			}
			
			base.OnDispose();
		}

		/// <summary>
		/// Detaching before the base update keeps a replaced wrapper from raising unlock events,
		/// and keeps an unchanged wrapper from getting a second subscription.
		/// </summary>
		protected override void OnIconContextUpdated(FeaturedDockIconContext context)
		{
			if (_iconWrapper != null)
			{
				_iconWrapper.IconUnlocked -= OnIconUnlocked;
			}
			base.OnIconContextUpdated(context);
			
			_iconWrapper.IconUnlocked += OnIconUnlocked;
		}

		protected override IDockIconWrapper CreateIconWrapper(ContainerNode root, Item item, IFeaturedDockIconComponent iconComponent)
		{
			// The cast throws if the base method returns a wrapper that is not lockable.
			_iconWrapper = (ILockableDockIconWrapper) base.CreateIconWrapper(root, item, iconComponent);
			return _iconWrapper;
		}

		/// <summary>
		/// async void, so the click returns before the handler finishes. Only the first matching
		/// handler runs, and it gets the view context and the stop token.
		/// </summary>
		protected sealed override async void OnIconClicked()
		{
			var handler = _customClickHandlers.FirstOrDefault(h => h.CanHandle(Item));
			if (handler != null)
			{
				await handler.HandleAsync(ViewContext, StopToken);
			}
			else
			{
				base.OnIconClicked();
			}
		}

		private void OnIconUnlocked()
		{
			_featuredDockEventAggregator.FeatureIconUnlocked.Raise(Item.Type);
		}
	}
}
