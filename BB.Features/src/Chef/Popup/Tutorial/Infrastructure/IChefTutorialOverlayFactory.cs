/*
 * Creates the tutorial overlay view synchronously, with no arguments.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialOverlayFactory
    {
        IChefTutorialOverlayView Create();
    }
}
