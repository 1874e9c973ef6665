/*
 * Animates a single rules page by moving its control node to a named state and returns a task for
 * that transition. The popup uses the directional methods in pairs. Moving to a higher page hides
 * the old page to the left and shows the new one from the right, and a lower page reverses both.
 */
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Rules
{
    internal class PvpRulesPageComponent : IPvpRulesPageComponent
    {
        private readonly IControlComponentHolder _pageStates;

        public PvpRulesPageComponent(ControlNode rootNode)
        {
            // The page's ControlNode itself serves as the state holder, so all states must be
            // defined on that node.
            _pageStates = rootNode;
        }

        public Task ShowAsync() =>
            _pageStates.ToStateAsync("show");

        public Task HideAsync() =>
            _pageStates.ToStateAsync("hide");
        
        public Task ShowFromLeftAsync() => 
            _pageStates.ToStateAsync("show_from_left");
        
        public Task ShowFromRightAsync() => 
            _pageStates.ToStateAsync("show_from_right");
        
        public Task HideToLeftAsync() =>
            _pageStates.ToStateAsync("hide_to_left");

        public Task HideToRightAsync() =>
            _pageStates.ToStateAsync("hide_to_right");
    }
}
