/*
 * Drives one decorative shelf row behind the ingredients table through named state holders and
 * text nodes. The row shows a shadow, a timer line, a timer text with an expired state, and a
 * header announcing the next shelf. The table component sets the next-shelf header on every row
 * that has a following shelf and sets the shadow when it creates the row. It drives the timer
 * calls only on the first row.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;


namespace BB.Features.Chef.Popup.Pantry.IngredientsTable
{
    internal class ChefPantryRowView : UiControl, IChefPantryRowView
    {
        private readonly IControlComponentHolder _shadowStates;
        private readonly IControlComponentHolder _timerLineStates;
        private readonly AbstractTextRendererNode _timerText;
        private readonly IControlComponentHolder _nextShelfHeaderIconStates;
        /// <summary>
        /// The timer text and SetShelfTimerExpired both switch this holder, so the later of those
        /// calls decides whether the timer or "EXPIRED" shows.
        /// </summary>
        private readonly IControlComponentHolder _timerStates;
        private readonly IControlComponentHolder _nextShelfHeaderStates;
        private readonly AbstractTextRendererNode _nextShelfHeaderText;

        public ChefPantryRowView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _shadowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shelf_shadow");
            _timerLineStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer_exclusive");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_timer");
            _nextShelfHeaderStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("unlocked_mc");
            _nextShelfHeaderText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_unlocked");
            _nextShelfHeaderIconStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("header_icon");
            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("tf_timer_end_Expered");
        }

        /// <summary>
        /// Chooses the header from the runtime type of the next shelf. For a locked category with
        /// OrderId 3 the icon state is "category_3"; for a locked set with OrderId 2 it is "set_2".
        /// </summary>
        public void SetupNextShelfHeader(ChefPantryShelfViewModel nextShelf)
        {
            switch (nextShelf)
            {
                case ChefPantryLockedCategoryShelfViewModel nextCategoryShelf:
                    _nextShelfHeaderStates.ToState("category");
                    _nextShelfHeaderText.SetText(nextCategoryShelf.CategoryTitle);
                    _nextShelfHeaderIconStates.ToState($"category_{nextCategoryShelf.CategoryOrderId}");
                    break;
                case ChefPantryLockedSetShelfViewModel nextSetShelf:
                    _nextShelfHeaderStates.ToState("set");
                    _nextShelfHeaderText.SetText(nextSetShelf.SetTitle);
                    _nextShelfHeaderIconStates.ToState($"set_{nextSetShelf.SetOrderId}");
                    break;
                // A plain ChefPantryShelfViewModel or a null argument falls here, and the header
                // is cleared to "empty".
                default:
                    _nextShelfHeaderStates.ToState("empty");
                    break;
            }
        }

        public void SetShelfTimerExpired()
        {
            _timerStates.ToState("EXPIRED");
        }

        public void DisplayShadow(bool shouldDisplay)
        {
            _shadowStates.ToState(shouldDisplay ? "default" : "empty");
        }

        /// <summary>
        /// The length becomes part of the state name, so 3 selects "state_3"; the table passes the
        /// count of expiring ingredients.
        /// </summary>
        public void SetTimerLine(int length)
        {
            _timerLineStates.ToState($"state_{length}");
        }

        public void SetTimerText(string text)
        {
            // Switches back to the "timer" state first, so new text also undoes an earlier
            // SetShelfTimerExpired.
            _timerStates.ToState("timer");
            _timerText.SetText(text);
        }
    }
}
