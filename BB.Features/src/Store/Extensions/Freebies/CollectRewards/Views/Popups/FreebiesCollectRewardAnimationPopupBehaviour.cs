/*
 * Extends the generic showing behaviour with optional async steps. When a showing or hiding
 * function is given, it is wrapped in a PartBehavior with no-op callbacks on either side and added
 * to the builder before the base parts. With both functions null, nothing of its own is added and
 * only what GenericShowingBehavior builds remains.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.UI.ShowingBehavior;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups
{
    public class FreebiesCollectRewardAnimationPopupBehaviour : GenericShowingBehavior
    {
        private readonly Func<Task> _showingFunc;
        private readonly Func<Task> _hidingFunc;

        public FreebiesCollectRewardAnimationPopupBehaviour(Func<Task> showingFunc = null, Func<Task> hidingFunc = null)
        {
            _showingFunc = showingFunc;
            _hidingFunc = hidingFunc;
        }
        
        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_showingFunc != null)
            {
                // The empty lambdas on either side leave the async function as the only work this
                // part does.
                var par = new PartBehavior(view, 
                    () => {},
                    _showingFunc,
                    () => {});
            
                // This part is added before base.OnBuildShow, so it precedes every part that the
                // base behaviour contributes.
                builder.AddPart(par);    
            }
            
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_hidingFunc != null)
            {
                var par = new PartBehavior(view, 
                    () => {},
                    _hidingFunc,
                    () => {});
            
                builder.AddPart(par);    
            }
            
            base.OnBuildHide(builder, view, child);
        }
    }
}
