namespace BB.Features.RoundResults.Model
{
    using System;
    using BB.Features.Models.Rewards;

    //Контейнер для переменных, которые влияют на анимации и вид плашек в раунд саммари
    public class RoundResultViewInfo : IRoundResultViewInfo
    {
        /// <summary>
        /// Changed while the level-up animation is built, so it holds the state after the animated
        /// rewards, not the state when the round ended.
        /// </summary>
        public long UserLevel { get; set; }

        public long UserXp { get; set; }

        /// <summary>
        /// Only XP is supported. Any other type throws, and itemId is ignored.
        /// </summary>
        public void IncreaseValueForRewardWithType(RewardType type, long amount, int itemId = -1)
        {
            if (type == RewardType.Xp)
            {
                UserXp += amount;
                return;
            }

            throw new ArgumentOutOfRangeException(nameof(type), type, "Not supported");
        }
    }
}
