/*
 * Declares two ways to set int progress: an awaitable animated change to an end value, or an
 * immediate set.
 */
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal interface IChefProgressDisplay
    {
        Task SetProgressAnimatedAsync(int endValue);
        void SetProgressImmediately(int value);
    }
}
