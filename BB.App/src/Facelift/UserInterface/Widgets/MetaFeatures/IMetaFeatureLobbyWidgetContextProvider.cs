/*
 * Declares Get and Reset of a widget context, each keyed by MetaFeatureLobbyWidgetIdentifier.
 */
namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures
{
    internal interface IMetaFeatureLobbyWidgetContextProvider
    {
        IMetaFeatureLobbyWidgetContext Get(MetaFeatureLobbyWidgetIdentifier iconIdentifier);

        void Reset(MetaFeatureLobbyWidgetIdentifier iconIdentifier);
    }
}
