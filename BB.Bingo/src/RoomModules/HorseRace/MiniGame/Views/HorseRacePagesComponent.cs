/*
 * Hides background pages (the indexed "bg_page_" nodes) whose horizontal span lies fully outside a
 * screen span, and un-hides the rest. The screen edges arrive in world coordinates and are
 * converted once per call into the root's local space before each page is tested.
 */
using System.Collections.Generic;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using BB.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRacePagesComponent : IHorseRacePagesComponent
    {
        private readonly AbstractNode _rootNode;
        private readonly Dictionary<int, AbstractNode> _backgroundPages;

        public HorseRacePagesComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _backgroundPages = rootNode.FindIndexed<AbstractNode>("bg_page_");
        }

        public void HideBackgroundPages(Vector2D leftScreenPoint, Vector2D rightScreenPoint)
        {
            // When no pages were found, the coordinate conversion is skipped entirely.
            if (_backgroundPages.Any())
            {
                var localScreenLeft = _rootNode.CalculateWorldToLocal(leftScreenPoint);
                var localScreenRight = _rootNode.CalculateWorldToLocal(rightScreenPoint);

                _backgroundPages.ForEach(r => r.Value.Hidden = IsPageHidden(r.Value, localScreenLeft, localScreenRight));
            }
        }

        private static bool IsPageHidden(AbstractNode node, Vector2D localScreenLeft, Vector2D localScreenRight)
        {
            // The left edge is the position X plus the bounding rect's X offset. With position
            // 1000, offset -200 and width 400, the page spans 800 to 1200. A screen span of 0 to
            // 900 overlaps it, so it stays visible; a span of 1300 to 2000 starts past 1200, so it
            // is hidden.
            var locationX = node.TransformModel.PositionX + node.BoundingRect.X;
            return locationX > localScreenRight.X || locationX + node.BoundingRect.Width < localScreenLeft.X;
        }
    }
}
