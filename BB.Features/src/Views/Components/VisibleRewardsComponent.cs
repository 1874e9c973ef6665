/*
 * Shows and hides the rewards view by moving the "visibility" control holder between named states.
 * The synchronous methods choose between an animated and a plain state. The async methods always
 * use the animated state and return its task.
 */
using System.Threading.Tasks;

using BB.Features.Views.Components.Parameters;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Views.Components
{
    public class VisibleRewardsComponent : RewardsComponent, IVisibleRewardsComponent
    {
        private const string EnableAnimState = "enable_anim";
        private const string DisableAnimState = "disable_anim";
        private readonly IControlComponentHolder _visibilityStates;

        public VisibleRewardsComponent(AbstractNode rootNode) : base(rootNode)
        {
            // Looked up once here; all four show and hide methods depend on this holder.
            _visibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("visibility");
        }

        public void Show(bool animate = false)
        {
            _visibilityStates.ToState(animate ? EnableAnimState : "enable");
        }

        public Task ShowAsync()
        {
            return _visibilityStates.ToStateAsync(EnableAnimState);
        }

        public void Hide(bool animate = false)
        {
            _visibilityStates.ToState(animate ? DisableAnimState : "disable");
        }

        public Task HideAsync()
        {
            return _visibilityStates.ToStateAsync(DisableAnimState);
        }
    }
}
