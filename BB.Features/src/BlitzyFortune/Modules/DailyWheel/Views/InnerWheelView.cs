/*
 * Exposes the shared WheelView behaviour through IInnerWheelView and adds nothing beyond passing
 * the root node and content manager to the base.
 */
using BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views
{
    internal class InnerWheelView : WheelView, IInnerWheelView
    {
        public InnerWheelView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }
    }
}
