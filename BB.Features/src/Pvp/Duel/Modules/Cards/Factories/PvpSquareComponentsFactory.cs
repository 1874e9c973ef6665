/*
 * Builds a card's square components from the button nodes under its root and writes each square's
 * ball number as its text. Each node is wrapped in a PvpSquareComponent, then matched to the model
 * square with the same Index.
 */
using System.Linq;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Duel.Modules.Cards.Factories
{
    /// <summary>
    /// Представляет фабрику компонентов квадратов
    /// </summary>
    internal class PvpSquareComponentsFactory : IPvpSquareComponentsFactory
    {
        #region Implementation of IPvpSquareComponentsFactory

        public IPvpSquareComponent[] CreateSquares(AbstractNode cardRootNode, PvpCardModel cardModel)
        {
            var squareNodes = cardRootNode.FindByIndexFormat<AbstractButtonNode>("item_{0}")
                .ToArray();
            var squares = new IPvpSquareComponent[squareNodes.Length];

            for (var i = 0; i < squareNodes.Length; i++)
            {
                // Position i in the found sequence becomes the square index that FillSquares looks
                // up in the model.
                squares[i] = new PvpSquareComponent(squareNodes[i], i);
            }

            FillSquares(cardModel, squares);
            return squares;
        }

        private static void FillSquares(PvpCardModel cardModel, IPvpSquareComponent[] squares)
        {
            foreach (var squareView in squares)
            {
                // The lookup is linear per square. With duplicate indices, the first model square
                // wins, and model squares with no node are ignored. Example: nodes found for
                // indices 0 to 2 need model squares with Index 0, 1 and 2, or the exception below
                // is thrown.
                var squareModel = cardModel.Squares.FirstOrDefault(s => s.Index == squareView.Index);

                if (squareModel == null)
                {
                    throw new PvpFeatureException(
                        $"Invalid card model. Can't find square with index {squareView.Index}",
                        true);
                }

                squareView.SetText(squareModel.BallNumber.ToString());
            }
        }

        #endregion
    }
}
