/*
 * Declares one Update taking two flags: ready for collecting, ready for watering.
 */
namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal interface IChefWidgetGardenIndicatorComponent
    {
        void Update(bool isReadyForCollecting, bool isReadyForWatering);
    }
}
