/*
 * Base class for dock icon controllers. At initialisation it fetches the icon context provider for
 * its context from the shared holder. It listens to that provider's Updated event only between
 * start and stop, and removes the provider from the holder on dispose. Subclasses respond through
 * OnIconContextUpdated.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks.Infrastructure;

namespace BB.Features.FeaturedDocks
{
	/// <summary>
	/// Handles dock item
	/// </summary>
	public abstract class FeaturedDockIconControllerBase : ControllerBase
	{
		#region Nested

		public class Parameters
		{
			#region Fields

			public readonly FeaturedDockIconContext IconContext;

			#endregion

			public Parameters(FeaturedDockIconContext iconContext)
			{
				IconContext = iconContext;
			}
		}

		#endregion

		#region Events

		protected override void OnInitialize()
		{
			// OnStart depends on the provider fetched here, so initialisation has to come first.
			_iconContextProvider = _iconContextProvidersHolder.Get(_iconContext);
		}

		protected override void OnStart()
		{
			_iconContextProvider.Updated += OnIconContextUpdated;
		}

		protected override void OnStop()
		{
			_iconContextProvider.Updated -= OnIconContextUpdated;
		}

		protected override void OnDispose()
		{
			// Removal uses the same context key that Get used in OnInitialize.
			_iconContextProvidersHolder.Remove(_iconContext);
		}

		#endregion

		private readonly FeaturedDockIconContext _iconContext;
		private readonly IFeaturedDockIconContextProvidersHolder _iconContextProvidersHolder;

		private IFeaturedDockIconContextProvider _iconContextProvider;

		protected FeaturedDockIconControllerBase(Parameters parameters,
			IFeaturedDockIconContextProvidersHolder iconContextProvidersHolder)
		{
			_iconContext = parameters.IconContext;
			_iconContextProvidersHolder = iconContextProvidersHolder;
		}

		protected abstract void OnIconContextUpdated(FeaturedDockIconContext context);
	}
}
