/*
 * Builds the winner board from the config's BoardItemCapacity. It creates one BoardItemComponent
 * for each child node, from "item_0" to "item_{n-1}", and exposes the root's frame pulse.
 */
using BB.Assets;
using BB.Bingo.RoomModules.YouCanWin.Common;
using BB.Features.User;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views
{
    internal class YouCanWinBoardView : UiControl, IYouCanWinBoardView
    {
        public YouCanWinBoardView(ContainerNode              rootNode,
                                  IHierarchicContentManager  contentManager,
                                  IYouCanWinInfoProvider     youCanWinInfoProvider)
            : base(rootNode, contentManager)
        {
            int itemCount = youCanWinInfoProvider.Config.BoardItemCapacity;
            Items = new IBoardItemComponent[itemCount];

            for (int i = 0; i < itemCount; i++)
            {
                var itemNode = rootNode.FindByIdAndVerify<ControlNode>($"item_{i}");
                // The slot index doubles as the pattern number, so slot 0 is "One Line", slot 1
                // "Two Line" and every later slot "Full House".
                Items[i] = new BoardItemComponent(itemNode, i);
            }
        }


        public IBoardItemComponent[] Items { get; }

        public IFramePulse FramePulse => _rootNode.GetFramePulse();


        public void ClearWinners()
        {
            // Clears every slot, which requires each slot's badge view to be set first.
            Items.ForEach(item => item.ClearWinner());
        }

    }
}
