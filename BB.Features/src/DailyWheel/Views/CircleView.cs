/*
 * Exposes the wheel's wedge nodes and its show transition. Initialization gathers the containers
 * that match the indexed "wedge_{0}" pattern into Wedges, and Show moves the root node into its
 * "show" state.
 */
using Monosyne.Scene.V3;
using System;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Features.DailyWheel.Views
{
    public class CircleView : UiControl, ICircleView
    {
        private const string ShowState = "show";
        
        public CircleView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }

        public ContainerNode[] Wedges { get; private set; }


        public void Show()
        {
            ((Monosyne.Scene.Components.IControlComponentHolder) _rootNode).ToState(ShowState);
        }
        
        protected override void InitializeComponents()
        {
            Wedges = _rootNode.FindByIndexFormat<ContainerNode>("wedge_{0}").ToArray();
            
            // A null or empty result throws, so Wedges holds at least one node once initialization
            // returns.
            if (Wedges.IsNullOrEmpty())
            {
                throw new ArgumentNullException("wedge_", "Elements couldn't be found.");
            }
        }
    }
}
