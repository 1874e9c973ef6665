/*
 * Base class for per-feature lobby widget controllers. While running, it subscribes to the shared
 * context that matches its model's identifier, so models published through that context replace
 * FeaturedModel. OnStart and OnStop are sealed. Subclasses hook in through OnControllerStarting,
 * which runs after the subscription, and OnControllerStopping, which runs before the unsubscribe
 * and the context reset.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Facelift.UserInterface.Featured.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal abstract class MetaFeatureLobbyWidgetControllerBase<TModel> : ControllerBase 
        where TModel : FeaturedMetaFeatureModel
    {
        private readonly IMetaFeatureLobbyWidgetContextProvider _metaFeatureLobbyWidgetContextProvider;
        private readonly MetaFeatureLobbyWidgetIdentifier _identifier;
        private IMetaFeatureLobbyWidgetContext _context;
        protected TModel FeaturedModel;

        protected MetaFeatureLobbyWidgetControllerBase(
            TModel featuredModel,
            IMetaFeatureLobbyWidgetContextProvider metaFeatureLobbyWidgetContextProvider)
        {
            FeaturedModel = featuredModel;
            // The identifier is computed once from the constructor's model. Later models that
            // replace FeaturedModel do not change which context this controller uses.
            _identifier = new MetaFeatureLobbyWidgetIdentifier(FeaturedModel);
            _metaFeatureLobbyWidgetContextProvider = metaFeatureLobbyWidgetContextProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected abstract void OnControllerStarting();
        protected abstract void OnControllerStopping();

        protected sealed override void OnStart()
        {
            _context = _metaFeatureLobbyWidgetContextProvider.Get(_identifier);
            _context.Updated += OnWidgetDataUpdated;

            OnControllerStarting();
        }

        protected sealed override void OnStop()
        {
            OnControllerStopping();

            _context.Updated -= OnWidgetDataUpdated;
            // Reset discards the shared context, so a later start gets a new one from Get and no
            // stale handlers remain on it.
            _metaFeatureLobbyWidgetContextProvider.Reset(_identifier);
        }

        protected override void OnDispose()
        {
        }

        protected virtual void OnWidgetDataUpdated(FeaturedMetaFeatureModel model)
        {
            // The cast throws InvalidCastException if a published model is not a TModel. Overrides
            // must call this base method for FeaturedModel to stay current.
            FeaturedModel = (TModel) model;
        }
    }
}
