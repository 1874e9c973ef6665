/*
 * Declares a cancellable command that plays the birthday store animation inside the given
 * placeholder node and returns a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday
{
    internal interface IShowBlitzyBirthdayStoreAnimationCommand
    {
        Task<bool> ExecuteAsync(ContainerNode placeHolder, CancellationToken token);
    }
}
