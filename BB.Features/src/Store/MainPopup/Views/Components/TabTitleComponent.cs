/*
 * Store tab title that switches between a default look and one showing an extra percentage, both
 * driven through the "title_states" holder found at construction.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.MainPopup.Views.Components
{
    public class TabTitleComponent : ITabTitleComponent
    {
        private readonly IControlComponentHolder _titleStates;
        private readonly AbstractTextRendererNode _extraPercent;

        public TabTitleComponent(ContainerNode rootNode)
        {
            _titleStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("title_states");
            _extraPercent = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_percent");
        }

        public void ShowDefault()
        {
            _titleStates.ToState("default");
        }

        public void ShowWithExtraPercent(string extraPercent)
        {
            // The text is set before the state switch, so the title appears with the new
            // percentage already in place.
            _extraPercent.SetText(extraPercent);
            _titleStates.ToState("with_extra_percent");
        }
    }
}
