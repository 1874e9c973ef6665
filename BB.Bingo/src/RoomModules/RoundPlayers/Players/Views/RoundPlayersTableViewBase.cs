/*
 * Serves as the shared base for the expanded players table. It sets the root draw order, finds the
 * "user_list_states" holder, and builds a PlayersTableComponent that uses a paged scroll behaviour
 * with swipe handling. Subclasses raise CloseButtonClicked through RaiseCloseButtonClicked and can
 * check Collapsed. The table component is disposed before the base control.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomModules.RoundPlayers.Players.Table;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal abstract class RoundPlayersTableViewBase : UiControl, IRoundPlayersTableView
    {
        [NotNull]
        private readonly IControlComponentHolder _tableStates;

        public event Action CloseButtonClicked = () => { };

        [NotNull]
        public IPlayersTableComponent TableComponent { get; }

        protected RoundPlayersTableViewBase(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager,
            [NotNull] ScreenSettings screenSettings)
            : base(rootNode, contentManager)
        {
            // This ensures the table is drawn with TableDrawOrder instead of the draw order set in
            // the node tree.
            rootNode.DrawOrder = TableDrawOrder;

            _tableStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("user_list_states");

            var paginator = new Paginator();
            // The Paginator object is shared by the scroll behaviour and the table component; the
            // swipe handler is given the screen's resolution height.
            var scrollBehavior = new PaginalScrollBehavior(
                rootNode.GetFramePulse(),
                paginator,
                new SwipeHandler(screenSettings.ResolutionHeight), 300);

            var itemPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("user_list_item_size");
            var listPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("list_placeholder");

            TableComponent = new PlayersTableComponent(
                rootNode,
                scrollBehavior,
                paginator,
                itemPlaceholder,
                listPlaceholder);

        }

        protected bool Collapsed => _tableStates.InState("hide");

        public void Show()
        {
            _tableStates.ToState("show_anim");
        }

        public void Hide()
        {
            _tableStates.ToState("hide_anim");
        }

        /// <summary>
        /// This is true only for the row directly after the last visible one: if the last visible
        /// row is 7, only row 8 qualifies. At least one visible index must exist, because the last
        /// entry is read directly.
        /// </summary>
        public bool CanBeScrolledToRow(int rowIndex)
        {
            var visibleIndexes = TableComponent.VisibleIndexes;
            int half = visibleIndexes[visibleIndexes.Count - 1].Index.Row;
            return half < rowIndex && rowIndex == half + 1;
        }

        /// <summary>
        /// This is false when nothing is visible. Otherwise it is true only if no visible index is
        /// in that row: with rows 2 to 5 visible, row 6 gives true and row 4 gives false.
        /// </summary>
        public bool RowIsInvisible(int rowIndex)
        {
            var visibleIndexes = TableComponent.VisibleIndexes;
            return visibleIndexes.Count > 0 && visibleIndexes.All(vi => vi.Index.Row != rowIndex);
        }

        protected void RaiseCloseButtonClicked()
        {
            CloseButtonClicked();
        }

        protected override void OnDispose()
        {
            TableComponent.Dispose();
            base.OnDispose();
        }

        private const int TableDrawOrder = 1;
    }
}
