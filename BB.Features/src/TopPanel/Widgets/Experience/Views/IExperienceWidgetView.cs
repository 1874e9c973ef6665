/*
 * Experience widget: write-only level, progress and stars, an Add for amounts, and awaitable
 * displays for stars and experience.
 */
using BB.Features.TopPanel.Widgets.Common.Views;
using System.Threading.Tasks;

namespace BB.Features.TopPanel.Widgets.Experience.Views
{
    public interface IExperienceWidgetView : IWidgetView
    {
        long Level { set; }
        float Progress { set; }
        long Stars { set; }

        void Add(long amount);

        Task ShowStarsAsync();

        Task ShowExperienceAsync();
    }
}
