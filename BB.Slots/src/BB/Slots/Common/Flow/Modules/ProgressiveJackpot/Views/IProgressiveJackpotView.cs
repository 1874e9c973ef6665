using System;
using BB.Slots.Common.Networking.Models.Machine;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Views
{
    /// <summary>
    /// Progressive jackpot view, holds all <see cref="IProgressiveJackpotWidgetView"/> 
    /// </summary>
    public interface IProgressiveJackpotView : IDisposable
    {
        /// <summary>
        /// Root node for the content
        /// </summary>
        ContainerNode Content { get; }
        
        /// <summary>
        /// Gets jackpot widget view by ID
        /// </summary>
        /// <param name="jackpotId">jackpot ID from <see cref="ProgressiveJackpotWinModel"/></param>
        /// <returns>Jackpot widget view</returns>
        IProgressiveJackpotWidgetView GetWidget(int jackpotId);
    }
}
