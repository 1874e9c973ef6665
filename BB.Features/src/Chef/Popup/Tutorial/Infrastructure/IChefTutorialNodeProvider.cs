/*
 * Maps a tutorial step id to a node id string.
 */
namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    internal interface IChefTutorialNodeProvider
    {
        string GetStepNodeId(ChefTutorialStepId id);
    }
}
