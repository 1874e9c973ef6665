/*
 * Round-summary partial view for big wins that hands its root node and content manager to the base
 * view and plays its Content by switching it to the "play" state.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    internal class BigWinPartialView : RoundSummaryPartialViewBase, IBigWinPartialView
    {
        /// <summary>
        /// Construction only forwards both arguments to the base view; this class keeps no state of
        /// its own.
        /// </summary>
        public BigWinPartialView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
        
        public Task PlayAsync()
        {
            // Returns a completed task when the content is not a component holder.
            return (Content as IControlComponentHolder)?.ToStateAsync("play") ?? Task.CompletedTask;
        }
    }
}
