/*
 * Declares a merge item content view. It raises shown and updated events and exposes a tooltip
 * component and node. It also offers positioning and cancellable awaitable steps for showing,
 * upgrading and the final flight.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Merge.Card.Views
{
    internal interface IMergeItemView : IContentView
    {
        event Action ItemShown;
        event Action ItemUpdated;
        
        bool IsItemShown { get; }
        
        int TypeIndex { get; }
        
        ITooltipComponent TooltipComponent { get; }

        ContainerNode TooltipNode { get; }
        
        /// <summary>
        /// Sets the item type by index and shows it in one awaitable step.
        /// </summary>
        Task SetAndShowItemAsync(int typeIndex, CancellationToken token);
        
        void SetPosition(Vector2D position);
        
        /// <summary>
        /// Takes the scene node the final flight ends at; callers can await the returned task
        /// before continuing.
        /// </summary>
        Task ShowFinalFlightItemAsync(AbstractNode to, CancellationToken token);
        
        void HideItem();

        Task ShowUpgradeItemAsync(int typeIndex, CancellationToken token);

        Task ShowFinalUpgradeItemAsync(CancellationToken token);
    }
}
