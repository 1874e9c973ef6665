/*
 * Shows one lights-on reward on top of RewardViewBase. It finds the state holders, the current and
 * old reward text nodes and the reward placeholder by id, and gives the base its element size,
 * element placement and text. Element views go into the reward_ph placeholder, scaled to fit when
 * they have a bounding rect. The root switches between its text and no_text states depending on
 * whether the reward text is empty. SetOldText puts the text container in its promo state and
 * fills in the old value.
 */
using BB.Assets;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Content;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.LightsOn.MiniGame.Views
{
    internal class LightsOnRewardView : RewardViewBase, ILightsOnRewardView
    {
        private const string TextState = "text";
        private const string NoTextState = "no_text";

        private readonly AbstractTextRendererNode _rewardTextNode;
        private readonly AbstractTextRendererNode _oldRewardTextNode;
        private readonly ContainerNode _rewardPh;
        private readonly IControlComponentHolder _textContainer;
        private readonly IControlComponentHolder _rootStatesNode;

        public LightsOnRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRewardViewFactory rewardViewFactory, IRewardDescriptionTextCreator rewardDescriptionTextCreator) : base(rootNode, contentManager, rewardViewFactory, rewardDescriptionTextCreator)
        {
            _rootStatesNode = rootNode.FindById<IControlComponentHolder>("reward");
            _textContainer = rootNode.FindById<IControlComponentHolder>("reward_txt");
            _rewardTextNode = rootNode.FindById<AbstractTextRendererNode>("reward_value");
            _oldRewardTextNode = rootNode.FindById<AbstractTextRendererNode>("old_reward_value");
            _rewardPh = rootNode.FindById<ContainerNode>("reward_ph");
        }

        /// <summary>
        /// The base is given the placeholder's bounding rect size as the element size.
        /// </summary>
        public override Size ElementSize => _rewardPh.BoundingRect.Size();

        public void SetOldText(string text)
        {
            _textContainer.ToState("promo");
            _oldRewardTextNode.SetText(text);
        }

        protected override void SetViewState(int elementsCount, RewardViewType type)
        {
        }

        protected override void SetElementView(IContentView view)
        {
            // A view with a zero bounding rect has no size to scale from, so it is added as it is;
            // any other view is scaled with FitAll into the placeholder.
            if (view.Content.BoundingRect.IsZero())
            {
                _rewardPh.AddChild(view);
            }
            else
            {
                _rewardPh.AddWithScaling(view, StretchMode.FitAll);
            }
        }

        protected override void SetText(string text)
        {
            // Null and empty text both select no_text, and the text node is still updated with the
            // value.
            var state = string.IsNullOrEmpty(text) ? NoTextState : TextState;
            _rootStatesNode.ToState(state);

            _rewardTextNode.ChangeText(text, null);
        }
    }
}
