using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Hammer.Common.Models
{
    /// <summary>
    /// The hammer's round: its progress bar, the items on the cards, whether each bff mode (by index)
    /// has the special progress bar, and the progress data of the round being played.
    /// </summary>
    public class HammerRoundModel
    {
        public readonly HammerProgressBarModel ProgressBarModel;
        public readonly IReadOnlyList<RoundItemsModel> ItemsOnCards;
        public readonly Dictionary<int, bool> SpecialProgressBarAvailability;

        /// <summary>
        /// Set while a round is played; cleared when its round bar goes.
        /// </summary>
        public HammerRoundProgressModel RoundProgressModel { get; set; }

        public HammerRoundModel(HammerProgressBarModel progressBarModel, IReadOnlyList<RoundItemsModel> itemsOnCards, Dictionary<int, bool> specialProgressBarAvailability)
        {
            ProgressBarModel = progressBarModel;
            ItemsOnCards = itemsOnCards;
            SpecialProgressBarAvailability = specialProgressBarAvailability;
        }
    }
}
