/*
 * Chef showing behavior that applies fixed scaling settings and can add a caller-supplied async
 * step to the show and hide sequences. The optional step is placed ahead of the parts the base
 * behavior builds.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Infrastructure
{
    internal class ChefGenericShowingBehavior : GenericShowingBehavior
    {
        private const float DefaultMinScale = 0.75f;
        private const float DefaultMaxAspectRatio = 1.7786666f;

        /// <summary>
        /// Either function may be null. In that case no extra part is added for that direction.
        /// </summary>
        private readonly Func<Task> _showingFunc;
        private readonly Func<Task> _hidingFunc;

        public ChefGenericShowingBehavior(Func<Task> showingFunc = null, Func<Task> hidingFunc = null)
        {
            // The scaling settings are fixed here rather than taken as arguments, so every
            // instance scales the same way.
            ScalableSettings = new ScalableSettings(DefaultMinScale, 1f, 1.3333334f, DefaultMaxAspectRatio);
            _showingFunc = showingFunc;
            _hidingFunc = hidingFunc;
        }

        protected override void OnBuildShow(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_showingFunc != null)
            {
                // The async function runs as a part with empty start and end callbacks. It is
                // added to the builder before the base class adds its own parts.
                var viewAppearance = new PartBehavior(view, () => { }, _showingFunc, () => { });
                builder.AddPart(viewAppearance);
            }
            
            base.OnBuildShow(builder, view, child);
        }

        protected override void OnBuildHide(ShowingBehaviorBuilder builder, ContainerNode view, IContentView child)
        {
            if (_hidingFunc != null)
            {
                // Hiding mirrors showing: the optional function is added before the base hide
                // parts.
                var viewAppearance = new PartBehavior(view, () => { }, _hidingFunc, () => { });
                builder.AddPart(viewAppearance);
            }
            
            base.OnBuildHide(builder, view, child);
        }
    }
}
