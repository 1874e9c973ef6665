/*
 * Disposable-owning content view whose star effect plays asynchronously and can be awaited.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;

namespace BB.Features.LoginRewards.Views
{
    public interface ILoginRewardsWidgetStarsView : IContentView, IDisposableOwner
    {
        Task PlayAsync();
    }
}
