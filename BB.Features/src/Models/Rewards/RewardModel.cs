using BB.Utils;

namespace BB.Features.Models.Rewards
{
    /// <summary>
    /// A reward; ItemId and Amount default to -1 so an unset value can be told apart from zero.
    /// </summary>
    public class RewardModel
    {
        public long Id;
        public int ItemId = -1;
        public long Amount = -1;
        public long GroupId;
        public RewardEvent Event;
        public RewardType Type;

        /// <summary>
        /// A reward of the round's bet itself (balls, credit money, cards), as the horse race's
        /// summary counts them apart from the announced rewards.
        /// </summary>
        public bool IsCoreBet => Type == RewardType.Balls || Type == RewardType.CreditMoney || Type == RewardType.Cards;
        public RewardOptionsModel Options;

        /// <summary>
        /// Logs both enum names and their numeric values, so values missing from the enum still
        /// show up as numbers.
        /// </summary>
        public override string ToString()
        {
            return new ClassDescriptionBuilder()
                .WithNewLine()
                .WithKeyValue("Id", Id)
                .WithKeyValue("Event", Event)
                .WithKeyValue("EventId", (int) Event)
                .WithKeyValue("Type", Type)
                .WithKeyValue("TypeId", (int) Type)
                .WithKeyValue("Amount", Amount)
                .WithKeyValue("ItemId", ItemId)
                .WithNewLine()
                .WithKeyValue("    Options", Options)
                .Build();
        }
    }
}
