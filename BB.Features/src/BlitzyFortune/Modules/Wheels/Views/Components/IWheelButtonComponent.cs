/*
 * Wheel button contract: synchronous state setters, show and hide actions, and awaitable click and
 * spin-start animations.
 */
using Monosyne.Actions;
using System.Threading.Tasks;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Components
{
    internal interface IWheelButtonComponent
    {
        void MakeActive();

        void MakeInactive();

        void MakeHidden();

        AbstractAction GetHideAnimation();

        AbstractAction GetShowAnimation();

        Task PlayClickAnimationAsync();
        
        Task PlayStartSpinAnimationAsync();
    }
}
