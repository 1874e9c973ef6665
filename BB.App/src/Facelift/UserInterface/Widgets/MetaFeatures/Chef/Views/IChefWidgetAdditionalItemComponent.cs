/*
 * Declares three Show calls for pantry pass and chest variants, plus Reset.
 */
namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal interface IChefWidgetAdditionalItemComponent
    {
        void ShowPantryPass();
        void ShowChest();
        void ShowMissionCompletedChest();
        void Reset();
    }
}
