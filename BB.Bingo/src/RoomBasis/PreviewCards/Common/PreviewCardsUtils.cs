/*
 * Aligns the preview cards switcher vertically with a bingo card. It keeps the switcher's world X
 * and takes the world Y of the card background's scaled corner, converting through each node's
 * parent space.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal static class PreviewCardsUtils
    {
        public static void SetSwitcherPosition(IBingoCard bingoCard, ContainerNode switcher)
        {
            var bingoCardView = bingoCard.View.CardBackgroundHolder;

            //Calculate bottom left position of bingo card view
            var bingoCardScaleLeftPosition = new Vector2D(
                bingoCardView.TransformModel.PositionX,
                bingoCardView.TransformModel.PositionY +
                bingoCardView.BoundingRect.Height * bingoCardView.TransformModel.ScaleY);
            // The scaled height is added in the parent's local space. For example, PositionY 100,
            // height 200 and ScaleY 0.5 give a local Y of 200 before conversion to world space.
            var bingoCardWorldPosition = bingoCardView.Parent.CalculateLocalToWorld(bingoCardScaleLeftPosition);

            //Calculate left position of switcher
            var switcherWorldPosition =
                switcher.Parent.CalculateLocalToWorld(switcher.TransformModel.Position);

            //Set bottom left position of switcher
            switcher.TransformModel.Position = switcher.Parent.CalculateWorldToLocal(
                new Vector2D(switcherWorldPosition.X, bingoCardWorldPosition.Y));
        }
    }
}
