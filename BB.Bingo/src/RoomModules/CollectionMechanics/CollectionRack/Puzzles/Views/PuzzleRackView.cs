/*
 * Widget-tree view for the puzzle collection rack. At construction it looks up by id the root and
 * pass-indication state holders, the cards button, a rewards component and three placeholders, and
 * it exposes the placeholders for other code to fill. Clicks on the button are re-raised as
 * ButtonClicked. Show and Hide switch both the root and the button between states, and the pass
 * indication toggles between "on_pass" and "off_pass".
 */
using System;
using BB.Assets;
using BB.Features.CollectionPass.Indication.Views;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.CollectionMechanics.CollectionRack.Puzzles.Views
{
    internal class PuzzleRackView : ContentView, IPuzzleRackView
    {
        private readonly IControlComponentHolder _rootStates;
        private readonly IControlComponentHolder _collectionPassIndicationStates;

        private readonly AbstractButtonNode _btnCards;

        /// <summary>
        /// Starts with an empty handler, so the button's click can always raise it.
        /// </summary>
        public event Action ButtonClicked = () => { };

        public PuzzleRackView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _rootStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("root");
            _collectionPassIndicationStates
                = rootNode.FindByIdAndVerify<IControlComponentHolder>("collection_pass_indication");
            _btnCards = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_cards");
            // The lambda reads ButtonClicked at each click, so subscribers added later are
            // included.
            _btnCards.Clicked += () => ButtonClicked();
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("tier_rewards");

            PuzzlePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("puzzle_ph");
            SliderPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("city_level_placeholder");
            CounterPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("puzzle_counter_ph");
        }

        public IRewardsComponent RewardsComponent { get; }
        public ContainerNode PuzzlePlaceholder { get; }
        public ContainerNode SliderPlaceholder { get; }
        public ContainerNode CounterPlaceholder { get; }

        public void Show()
        {
            _rootStates.ToState("show");
            _btnCards.ToState("up_2");
        }

        /// <summary>
        /// Unlike the cards rack view, hiding always sets the button to "up_1", because this view
        /// has no disabled state.
        /// </summary>
        public void Hide()
        {
            _rootStates.ToState("hide");
            _btnCards.ToState("up_1");
        }

        public void ShowPassIndication()
        {
            _collectionPassIndicationStates.ToState("on_pass");
        }

        public void HidePassIndication()
        {
            _collectionPassIndicationStates.ToState("off_pass");
        }
    }
}
