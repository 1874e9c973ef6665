/*
 * Stage view contract: async album open and close transitions, and hiding elements, optionally
 * animated, or showing them.
 */
using System.Threading.Tasks;
using System.Threading;

namespace BB.Features.PickPack.Album
{
    internal interface IStageView
    {
        Task StartOpenAlbumTransitionAsync(CancellationToken token);

        Task StartCloseAlbumTransitionAsync(CancellationToken token);

        void HideElements(bool animated);

        void ShowElements();
    }
}
