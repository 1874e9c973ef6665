/*
 * Album progress display that can be reset immediately or awaitably, and set to a progress value
 * shown with an AppearanceEffect.
 */
using System.Threading.Tasks;
using BB.Features.Views;

namespace BB.Features.Albums.Common.Layout.Main.Views.Components
{
    public interface IAlbumProgressComponent
    {
        void Reset();

        Task ResetAsync();

        void SetProgress(double progress, AppearanceEffect effect);
    }
}
