/*
 * Rules page transitions: plain show and hide, plus directional slides from or to either side, all
 * of which can be awaited.
 */
using System.Threading.Tasks;

namespace BB.Features.Pvp.Rules
{
    internal interface IPvpRulesPageComponent
    {
        Task ShowAsync();
        Task HideAsync();
        Task ShowFromLeftAsync();
        Task ShowFromRightAsync();
        Task HideToLeftAsync();
        Task HideToRightAsync();
    }
}
