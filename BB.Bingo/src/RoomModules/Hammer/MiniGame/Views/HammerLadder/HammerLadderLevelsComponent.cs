/*
 * Creates one level component per ladder level model and binds each to a scene node whose id is
 * built from its index. When no model is marked promo, the promo level node is hidden and the last
 * model is shifted onto the next label.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views.HammerLadder
{
    public class HammerLadderLevelsComponent : IHammerLadderLevelsComponent
    {
        private const string LevelIdFormat = "reward_label_{0}";
        private const string PromoLevelHideState = "hide";
        private const string PromoLevelId = "promo_level";

        private readonly IHammerLadderLevelComponent[] _levels;

        public HammerLadderLevelsComponent(IReadOnlyList<HammerMinigameLadderLevelModel> levelsModels, ContainerNode node)
        {
            var levelsCount = levelsModels.Count;
            _levels = new IHammerLadderLevelComponent[levelsCount];

            var isPromoLevelExists = levelsModels.Any(l => l.IsPromo);
            for (var i = 0; i < levelsCount; i++)
            {
                var actualIndex = i;
                // Example with 4 models and none promo: models 0 to 2 bind reward_label_0 to
                // reward_label_2, and model 3 binds reward_label_4, skipping reward_label_3.
                if (!isPromoLevelExists && i + 1 == levelsCount)
                {
                    node.FindById<IControlComponentHolder>(PromoLevelId).ToState(PromoLevelHideState);
                    actualIndex++;
                }

                _levels[i] = new HammerLadderLevelComponent(levelsModels[i], node.FindById<AbstractNode>(string.Format(LevelIdFormat, actualIndex)));
            }
        }

        public IHammerLadderLevelComponent GetLevelByIndex(int levelIndex) => _levels[levelIndex];

        /// <summary>
        /// The last level counts as the big-win level; Last throws InvalidOperationException if
        /// there are no levels.
        /// </summary>
        public void HideBigWinLevel() => _levels.Last().Hide();
    }
}
