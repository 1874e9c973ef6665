/*
 * Describes one level as shown on a saga card, extending LevelModel, which contributes only the
 * theme id passed to the base constructor. Fields cover the number, title, price and sale flag,
 * item count, status, difficulty, exclusivity and reward views; SagaModel holds an array of these
 * and FinishLevelRoundModel carries one.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common.Models
{
    internal class LevelCardModel : LevelModel
    {
        public readonly int Number;
        public readonly string Title;
        public readonly int Price;
        public readonly bool IsSale;
        public readonly int ItemCount;
        public readonly LevelStatus Status;
        public readonly int Difficulty;
        public readonly bool IsExclusive;
        public readonly RewardModel[] RewardViews;

        public LevelCardModel(
            int themeId,
            int number,
            string title,
            int price,
            bool isSale,
            int itemCount,
            LevelStatus status,
            int difficulty,
            bool isExclusive,
            RewardModel[] rewardViews) : base(themeId)
        {
            Number = number;
            Title = title;
            Price = price;
            IsSale = isSale;
            ItemCount = itemCount;
            Status = status;
            Difficulty = difficulty;
            IsExclusive = isExclusive;
            RewardViews = rewardViews;
        }
    }
}
