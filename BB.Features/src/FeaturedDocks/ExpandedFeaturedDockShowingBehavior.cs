/*
 * Showing behavior for the expanded dock. Showing uses the Parent, Screen and FadeIn options;
 * hiding uses Parent and FadeOut, without Screen. Each direction adds a part that runs the
 * supplied async function, then lets the base class build the rest. A null function just leaves
 * its part out.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;

namespace BB.Features.FeaturedDocks
{
    public class ExpandedFeaturedDockShowingBehavior : GenericShowingBehavior
    {
        private const int PopupMoveInDuration = 500;
        private const int PopupMoveOutDuration = 500;

        private readonly Func<Task> _showingFunc;
        private readonly Func<Task> _hidingFunc;
        
        public ExpandedFeaturedDockShowingBehavior(Func<Task> showingFunc, Func<Task> hidingFunc)
        {
            _showingFunc = showingFunc;
            _hidingFunc = hidingFunc;

            ShowOptions = ShowingBehaviorOptions.Parent | ShowingBehaviorOptions.Screen | ShowingBehaviorOptions.FadeIn;
            HideOptions = ShowingBehaviorOptions.Parent | ShowingBehaviorOptions.FadeOut;
            
            // Both fades pass 500 first; their last two values mirror each other, 0 to 0.8 on show
            // and 0.8 to 0 on hide, so hiding starts from the level that showing ends at.
            FadeInSettings = new FadeAnimationSettings(500f, 0f, 0.8f);
            FadeOutSettings = new FadeAnimationSettings(500f, 0.8f, 0f);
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
                var behavior = new PartBehavior(view, () => { }, _hidingFunc, () => { });
                builder.AddPart(behavior);
            }

            base.OnBuildHide(builder, view, child);
        }
    }
}
