/*
 * Container for round-summary ingredient cards that fills numbered slot nodes in order and plays
 * container animations chosen by how many cards were added. After three AddIngredient calls, slots
 * ingredient_0 to ingredient_2 are in use, and Appear and Hide play "rotate_3" and "hide_3".
 */
using ContentSystem.Scenes;
using BB.Assets;
using BB.MonosyneExt.Utils;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Features.Chef.External.RoomModule.RoundSummary.Views
{
    public class ChefIngredientsView : UiControl, IChefIngredientsView
    {
        [NotNull] private readonly IControlComponentHolder _states;

        /// <summary>
        /// Counts the cards added so far and is also the index of the next free slot.
        /// </summary>
        private int _dishesCount = 0;

        public ChefIngredientsView([NotNull] ContainerNode rootNode, [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _states = rootNode.FindById<IControlComponentHolder>("card_anim");
        }

        public void AddIngredient(IChefIngredientSummaryView view)
        {
            _rootNode.FindById<ContainerNode>($"ingredient_{_dishesCount}").AddChild(view);
            _dishesCount++;
        }

        public AbstractAction Appear()
        {
            return _states.ChangeStateAndWait($"rotate_{_dishesCount}");
        }

        public AbstractAction Hide()
        {
            return _states.ChangeStateAndWait($"hide_{_dishesCount}");
        }
    }
}
