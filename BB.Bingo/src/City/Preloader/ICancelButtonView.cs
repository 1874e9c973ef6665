/*
 * Content view that exposes the button used to cancel loading.
 */
using BB.Assets;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.City.Preloader
{
    internal interface ICancelButtonView : IContentView
    {
        ButtonNode Button { get; }
    }
}
