/*
 * Controls a promo sign over a dice. SetMode and SetText update every node matching an id, since
 * the layout can hold several copies of the mode, promo and text holders. The show, hide and
 * reward placeholder calls each target a single node.
 */
using System.Linq;
using BB.Assets;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public class JackpotDiceSignView : UiControl, IJackpotDiceSignView
    {
        private readonly IControlComponentHolder _rootStates;

        public JackpotDiceSignView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindById<ControlNode>("promosign");
        }

        public void SetMode(int mode)
        {
            // Mode numbers map straight to state names, so 2 becomes "mode2", and every
            // "mode_states" node receives it.
            var modeState = $"mode{mode}";

            _rootNode.FindAllById<ControlNode>("mode_states")
                .ForEach(node => node.ToState(modeState));
        }

        public void SetText(string currentText, string oldText)
        {
            // A non-empty oldText switches every promo node to "cross" and writes oldText into
            // each crossed-out text. Null or empty resets them to "normal" and leaves the
            // crossed-out text as it was.
            if (!string.IsNullOrEmpty(oldText))
            {
                _rootNode.FindAllById<ControlNode>("promo_states")
                    .ForEach(node => node.ToState("cross"));
                
                foreach (var renderer in _rootNode.FindAllById<ContainerNode>("amount_cross_text_holder")
                    .SelectMany(container => container.FindAllById<AbstractTextRendererNode>("reward_txt")))
                {
                    renderer.TextRenderer.Text = oldText;
                }
            }
            else
            {
                _rootNode.FindAllById<ControlNode>("promo_states")
                    .ForEach(node => node.ToState("normal"));
            }
            
            // The current amount is written in both cases, to every "reward_txt" under every
            // "amount_text_holder".
            foreach (var renderer in _rootNode.FindAllById<ContainerNode>("amount_text_holder")
                .SelectMany(container => container.FindAllById<AbstractTextRendererNode>("reward_txt")))
            {
                renderer.TextRenderer.Text = currentText;
            }
        }

        /// <summary>
        /// Show and hide switch the single "promosign" node rather than all copies.
        /// </summary>
        public AbstractAction GetShowSignAction()
        {
            return _rootStates.ChangeStateAndWait("show");
        }
        public AbstractAction GetHideSignAction()
        {
            return _rootStates.ChangeStateAndWait("hide");
        }
        public AbstractNode GetRewardPlaceholder()
        {
            return _rootNode.FindById<AbstractNode>("reward_ph");
        }
    }
}
