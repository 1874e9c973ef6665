/*
 * Special dish cell exposing its horizontal position, a scroll progress setter, and calls that
 * show or hide its upper text.
 */
namespace BB.Features.Chef.Popup.SpecialDishStampCard.SpecialDishCollectionTable.Views
{
    internal interface IChefSpecialDishView
    {
        float PositionX { get; }

        void SetScrollProgress(double progressPercent);

        void ShowUpperText(bool animate);

        void HideUpperText();
    }
}
