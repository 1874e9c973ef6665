/*
 * Encodes a reward's type and item id as the value of a custom glyph under the reward keyword, and
 * parses that value back into a RewardModel, so the two conversions must stay symmetric.
 */
using System.Linq;
using BB.Features.CustomGlyph;
using BB.Features.Models.Rewards;

namespace BB.Features.PlayerTournament.Common.RewardGlyphText
{
    internal static class RewardGlyphUtils
    {
        public const string RewardKeyword = "reward";
        public const string TournamentRewardKeyword = "tournament-reward";
        private const char Splitter = '|';
        
        public static readonly string[] GlyphKeywords = 
        {
            RewardKeyword,
            TournamentRewardKeyword,
        };

        public static string ConvertToGlyphIconText(RewardModel rewardModel)
        {
            var value = ConvertToString(rewardModel);
            return new CustomGlyphModel(RewardKeyword, value).ToString();
        }
        
        public static RewardModel ConvertToRewardModel(string value)
        {
            // Expects "type|itemId": "3|42" gives type value 3 and item id 42. A missing part or
            // non-numeric text throws, and Amount is not carried, so it stays at its default.
            string[] splitData = value.Split(Splitter);

            var type = (RewardType)int.Parse(splitData[0]);
            int itemId = int.Parse(splitData[1]);

            return new RewardModel()
            {
                Type = type,
                ItemId = itemId
            };
        }
        
        private static string ConvertToString(RewardModel rewardModel)
        {
            // "D" writes the enum's numeric value rather than its name, so ConvertToRewardModel
            // can int.Parse it.
            var texts = new []
            {
                rewardModel.Type.ToString("D"),
                rewardModel.ItemId.ToString()
            };

            return string.Join(Splitter.ToString(), texts);
        }
    }
}
