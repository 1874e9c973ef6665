/*
 * A milestone item view with a text description, a MilestoneItemStateType state, an asynchronous
 * activate animation and an idle call.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    internal interface IMilestoneItemView : IContentView
    {
        void SetDescription(string description);
        void SetItemState(MilestoneItemStateType itemStateType);
        Task ActivateAnimationAsync();
        void Idle();
    }
}
