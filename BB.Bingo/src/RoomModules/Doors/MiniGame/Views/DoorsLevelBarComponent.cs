/*
 * Drives the level bar, whose level nodes have ids built as level1, level2 and so on. The
 * constructor highlights level1. Each IncreaseAsync marks the current level active and highlights
 * the next one, moving one level per call.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Doors.MiniGame.Views
{
    public class DoorsLevelBarComponent : IDoorsLevelBarComponent
    {
        private const string LevelIdFormat = "level{0}";
        private readonly ContainerNode _rootNode;
        /// <summary>
        /// One-based index of the highlighted level, matching the numbers in the node ids.
        /// </summary>
        private int _currentIndex;

        public DoorsLevelBarComponent(ContainerNode rootNode)
        {
            _rootNode = rootNode;
            _currentIndex = 1;
            _rootNode.FindById<IControlComponentHolder>(string.Format(LevelIdFormat, _currentIndex))
                .ToState("highlighted");
        }

        public Task IncreaseAsync(CancellationToken cancellationToken)
        {
            var activeNode = _rootNode.FindById<IControlComponentHolder>(string.Format(LevelIdFormat, _currentIndex));
            // The pre-increment moves the index between the two lookups. From 1, level1 becomes
            // active, level2 is highlighted and the index is left at 2.
            var highlightedNode = _rootNode.FindById<IControlComponentHolder>(string.Format(LevelIdFormat, ++_currentIndex));
            return new Flow(cancellationToken, "DoorsLevelBarComponent increasing")
                .WithTask(() => activeNode.ToStateAsync("active", cancellationToken))
                .WithTask(() => highlightedNode.ToStateAsync("highlighted", cancellationToken))
                .Run();
        }
    }
}
