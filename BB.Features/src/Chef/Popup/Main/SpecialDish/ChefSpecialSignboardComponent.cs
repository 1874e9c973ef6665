/*
 * Wraps the special dish signboard. One state holder switches the board between show and empty, a
 * second plays the click animation, and the signboard button raises InfoButtonClicked.
 */
using System;
using System.Threading.Tasks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.SpecialDish
{
    internal class ChefSpecialSignboardComponent : IChefSpecialSignboardComponent
    {
        private readonly IControlComponentHolder _signboardStates;
        private readonly IControlComponentHolder _signboardClickAnimationStates;

        public event Action InfoButtonClicked = delegate { };

        public ChefSpecialSignboardComponent(ContainerNode rootNode)
        {
            _signboardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sb_tab_states");
            _signboardClickAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sb_click");
            var clickSignboardNode = rootNode.FindByIdAndVerify<AbstractButtonNode>("sb_btn");
            clickSignboardNode.Clicked += () => InfoButtonClicked();
        }

        public void Show()
        {
            _signboardStates.ToState("show");
        }

        public void Empty()
        {
            _signboardStates.ToState("empty");
        }

        /// <summary>
        /// Returns the animation task so a caller can wait for it before reacting to the click, as
        /// the signboard presenter does.
        /// </summary>
        public Task AnimateClickAsync()
        {
            return _signboardClickAnimationStates.ToStateAsync("anim_sb");
        }
    }
}
