/*
 * Content view that animates a change between two mode indexes under a token, and takes the total
 * modes count separately.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomBasis.Bff.Modes
{
    internal interface IPreRoundChangeModeAnimationView : IContentView
    {
        Task ChangeModeAsync(int fromMode, int toMode, CancellationToken token);
        void SetModesCount(int modesCount);
    }
}
