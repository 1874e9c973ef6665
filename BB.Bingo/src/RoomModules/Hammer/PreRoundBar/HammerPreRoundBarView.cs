/*
 * Binds the pre-round progress badge's scene nodes: a progress text, an enable/disable state
 * holder and a rewards component, all looked up by id once in the constructor.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.PreRoundBar
{
    public class HammerPreRoundBarView : UiControl, IHammerPreRoundBarView
    {
        private readonly IControlComponentHolder _barStates;
        private readonly AbstractTextRendererNode _progressTextNode;

        public HammerPreRoundBarView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _barStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_mode");
            _progressTextNode = rootNode.FindById<AbstractTextRendererNode>("progress_text_holder");
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent
        {
            get;
        }

        public void SetProgress(int eggsWonCount, int eggsTotalCount)
        {
            // Formats won over total as plain text; e.g. 3 and 10 give "3/10".
            _progressTextNode.SetText($"{eggsWonCount}/{eggsTotalCount}");
        }

        public void Enable()
        {
            // Enable and Disable only switch the "progress_mode" holder's state; the progress text
            // keeps its value.
            _barStates.ToState("enable");
        }

        public void Disable()
        {
            _barStates.ToState("disable");
        }
    }
}
