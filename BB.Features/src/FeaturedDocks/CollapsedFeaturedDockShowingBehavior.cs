/*
 * Showing behavior for the collapsed dock. Both show and hide use only the Parent option. Each
 * direction adds a PartBehavior that runs the supplied async function, then lets the base class
 * add its own parts. A null function just leaves that part out.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ShowingBehavior;

namespace BB.Features.FeaturedDocks
{
    public class CollapsedFeaturedDockShowingBehavior : GenericShowingBehavior
    {
        private readonly Func<Task> _showingFunc;
        private readonly Func<Task> _hidingFunc;

        public CollapsedFeaturedDockShowingBehavior(Func<Task> showingFunc, Func<Task> hidingFunc)
        {
            _showingFunc = showingFunc;
            _hidingFunc = hidingFunc;

            ShowOptions = ShowingBehaviorOptions.Parent;
            HideOptions = ShowingBehaviorOptions.Parent;
        }
        
        protected override void OnBuildShow(ShowingBehaviorBuilder builder, Monosyne.Scene.V3.ContainerNode view, IContentView child)
        {
            if (_showingFunc != null)
            {
                // Only the supplied function does work in this part; the other two arguments are
                // empty actions.
                var behavior = new PartBehavior(view, () => { }, _showingFunc, () => { });
                builder.AddPart(behavior);
            }
            
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, Monosyne.Scene.V3.ContainerNode view, IContentView child)
        {
            if (_hidingFunc != null)
            {
                // Same part as on show, built from the hiding function.
                var behavior = new PartBehavior(view, () => { }, _hidingFunc, () => { });
                builder.AddPart(behavior);   
            }
            
            base.OnBuildHide(builder, view, child);
        }
    }
}
