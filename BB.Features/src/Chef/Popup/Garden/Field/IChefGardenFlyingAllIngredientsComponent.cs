/*
 * Flies several ingredient views at once. SupportedIngredientsCount tells how many the component
 * supports.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Features.Chef.Popup.Garden.Field
{
    internal interface IChefGardenFlyingAllIngredientsComponent
    {
        Task FlyAsync(IReadOnlyList<IContentView> views);
        int SupportedIngredientsCount { get; }
    }
}
