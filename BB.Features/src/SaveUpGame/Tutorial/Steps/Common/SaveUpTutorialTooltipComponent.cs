/*
 * Wraps a tutorial tooltip found by id under a root node. Show and HideAsync switch its state
 * between show and hide. Activate wires the continue and skip buttons to the ContinueClicked and
 * SkipClicked events.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.SaveUpGame.Tutorial.Steps.Common
{
    public class SaveUpTutorialTooltipComponent : ISaveUpTutorialTooltipComponent
    {
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers does
        /// nothing rather than failing.
        /// </summary>
        public event Action ContinueClicked = () => { };
        public event Action SkipClicked = () => { };

        private readonly IControlComponentHolder _tooltipStates;

        private readonly AbstractButtonNode _closeButton;
        private readonly AbstractButtonNode _skipButton;

        public SaveUpTutorialTooltipComponent(string nodeId, AbstractNode rootNode)
        {
            // The tooltip holder is verified to exist. The two buttons are looked up by fixed ids
            // under the same root.
            _tooltipStates = rootNode.FindById<IControlComponentHolder>(nodeId)
                .VerifyElementNotNull(nodeId);

            _closeButton = rootNode
                .FindById<AbstractButtonNode>("btn_continue");

            _skipButton = rootNode
                .FindById<AbstractButtonNode>("btn_skip");
        }

        public IDisposable Activate()
        {
            // Disposing the returned composite removes both click handlers, so the buttons raise
            // the events only while activated.
            return new CompositeDisposable(
                EventUtils.RegisterClickHandler(_closeButton, () => ContinueClicked()),
                EventUtils.RegisterClickHandler(_skipButton, () => SkipClicked())
            );
        }

        public void Show()
        {
            _tooltipStates.ToState("show");
        }

        public Task HideAsync()
        {
            return _tooltipStates.ToStateAsync("hide");
        }
    }
}
