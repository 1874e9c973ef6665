/*
 * A content view that animates to a position within a maximum, offset by a start that defaults to
 * 0.
 */
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    internal interface IMilestoneCompleteAnimationView : IContentView
    {
        Task AnimateToPositionAsync(int position, int maxPosition, int startPosition = 0);
    }
}
