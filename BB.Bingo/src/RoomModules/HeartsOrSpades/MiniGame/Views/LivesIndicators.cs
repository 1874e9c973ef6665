/*
 * Switches numbered life nodes on and off by id under the given root and records which ids it has
 * lit. SwitchOnLives lights ids 1 up to the count in order. SwitchOffOneLife turns off the
 * earliest id still recorded, so lives go out from the lowest id upward.
 */
using System.Collections.Generic;
using System.Linq;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HeartsOrSpades.MiniGame.Views
{
    internal class LivesIndicators : ILivesIndicators
    {
        private const string LifeIndicatorIdFormat = "life_{0}";
        private const string LifeIndicatorOnState = "on";
        private const string LifeIndicatorOffState = "off";
        private readonly ContainerNode _rootNode;
        /// <summary>
        /// Ids in the order they were switched on. The first entry is the next one switched off.
        /// </summary>
        private readonly List<int> _activatedIndicators = new List<int>();

        public LivesIndicators(ContainerNode rootNode)
        {
            _rootNode = rootNode;
        }

        public void SwitchOffOneLife()
        {
            // With no lit lives this does nothing, so extra calls are harmless.
            if (_activatedIndicators.Any())
            {
                // After SwitchOnLives(3) the list holds 1, 2, 3. This call switches off life_1 and
                // leaves 2 and 3.
                var firstActivatedIndicator = _activatedIndicators.First();
                // Remove drops only the first matching entry.
                _activatedIndicators.Remove(firstActivatedIndicator);
                _rootNode
                    .FindById<ControlNode>(string.Format(LifeIndicatorIdFormat, firstActivatedIndicator))
                    .ToState(LifeIndicatorOffState);
            }
        }

        /// <summary>
        /// A count of 0 lights nothing. Ids start at 1. Calling this again adds the same ids to the
        /// list a second time.
        /// </summary>
        public void SwitchOnLives(int livesCount)
        {
            if (livesCount < 1)
            {
                return;
            }

            for (var i = 1; i <= livesCount; i++)
            {
                _rootNode.FindById<ControlNode>(string.Format(LifeIndicatorIdFormat, i))
                    .ToState(LifeIndicatorOnState);
                _activatedIndicators.Add(i);
            }
        }
    }
}
