/*
 * A single pickable item on the board, wrapped around its button. The constructor builds the
 * ItemSelection for the item's index. It also sets the "item_modes" and "item_shadows" holders to
 * the state named after that index, so item 2 takes state "2" in each. The button's own states
 * play the pick, reveal and highlight animations. The "reward_ph" placeholder receives either a
 * map piece view or a content view for the prize. The map piece is kept in a field so
 * PickMapPieceAsync and Reveal can drive it and RemoveMapPieceReward can detach it.
 * PickMapPieceAsync needs a piece set by SetMapPieceReward first.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Managers.Picks;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views
{
    internal class PirateItemSelectionComponent : IPirateItemSelectionComponent
    {
        /// <summary>
        /// Null until SetMapPieceReward runs, and null again after RemoveMapPieceReward. Reveal
        /// skips the piece while it is null.
        /// </summary>
        private IPirateMapPieceView _mapPieceView;

        [NotNull]
        private readonly ItemSelection _itemSelection;
        [NotNull]
        private readonly IControlComponentHolder _itemStates;
        [NotNull]
        private readonly IControlComponentHolder _contentStates;
        [NotNull]
        private readonly IControlComponentHolder _rewardStates;
        [NotNull]
        private readonly ContainerNode _rewardPlaceholder;
        [NotNull]
        private readonly AbstractTextRendererNode _rewardText;

        public PirateItemSelectionComponent(int index, [NotNull] AbstractButtonNode button)
        {
            _itemSelection = new ItemSelection(index, button);

            // The button itself holds the item's own states ("pick", "picked_anim", "reveal").
            _itemStates = button;
            _contentStates = button.FindById<IControlComponentHolder>("content");
            _rewardStates = button.FindById<IControlComponentHolder>("item_reward");

            _rewardPlaceholder = button.FindById<ContainerNode>("reward_ph");
            _rewardText = button.FindById<AbstractTextRendererNode>("value");

            var pirateItemModes = button.FindById<IControlComponentHolder>("item_modes");
            pirateItemModes.ToState(index.ToString());
            var pirateItemShadows = button.FindById<IControlComponentHolder>("item_shadows");
            pirateItemShadows.ToState(index.ToString());
        }

        public ItemSelection ItemSelection => _itemSelection;

        public AbstractNode RewardPlaceholder => _rewardPlaceholder;

        public void Highlight()
        {
            _contentStates.ToState("anim");
        }

        public void HighlightPicked()
        {
            _itemStates.ToState("picked_anim");
        }

        public Task PickAsync()
        {
            return _itemStates.ToStateAsync("pick");
        }

        public Task PickMapPieceAsync()
        {
            // The pick state is started without awaiting it. The returned task follows the map
            // piece's appear animation, not the pick animation.
            _itemStates.ToState("pick");
            return _mapPieceView.ShowAsync();
        }

        public void Reveal()
        {
            _itemStates.ToState("reveal");
            // Items with no map piece reward reveal only their own state.
            if (_mapPieceView != null)
            {
                _mapPieceView.Reveal();
            }
        }

        public void SetMapPieceReward(IPirateMapPieceView mapPieceView)
        {
            // Map pieces use the same "single" reward layout as single prizes, and are added
            // unscaled.
            _rewardStates.ToState("single");
            _rewardPlaceholder.AddChild(mapPieceView);
            _mapPieceView = mapPieceView;
        }

        public void RemoveMapPieceReward()
        {
            _rewardPlaceholder.RemoveChild(_mapPieceView);
            _mapPieceView = null;
        }

        public void SetSingleReward([NotNull] IContentView rewardView)
        {
            _rewardStates.ToState("single");
            // The reward view is added scaled to the placeholder with UniformToFill.
            _rewardPlaceholder.AddWithScaling(rewardView, Monosyne.Renderers.StretchMode.UniformToFill);
        }

        public void SetPluralReward(
            [NotNull] IContentView rewardView,
            [NotNull] string rewardDescription)
        {
            // The "multiply" layout also shows the description text next to the reward view.
            _rewardStates.ToState("multiply");
            _rewardPlaceholder.AddWithScaling(rewardView, Monosyne.Renderers.StretchMode.UniformToFill);
            _rewardText.SetText(rewardDescription);
        }
    }
}
