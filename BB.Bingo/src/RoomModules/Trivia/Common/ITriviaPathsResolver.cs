/*
 * Builds on the idle, pick, summary and sound mod path resolvers with trivia lookups. These cover
 * question images by id, the minigame and its answer button, an indicators rack, a questions
 * indicator chosen by question count, and summary view paths.
 */
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaPathsResolver : IModIdlePathResolver, IModPickPathResolver, IModSummaryPathResolver, IModSoundPathResolver
    {
        string ResolveQuestionImagePath(int id);

        string ResolveAdditionalAssetsPath();

        string ResolveMiniGameAnswerButtonPath();

        string ResolveMiniGamePath();

        string ResolveMiniGameQuestionsIndicatorsRackPath();

        string ResolveMiniGameQuestionsIndicatorPath(int questionsCount);

        string ResolveMilestoneSummaryPath();

        string ResolveDefaultMilestoneViewPath();

        string ResolveBigRewardSummaryPath();

        string ResolveRewardContainerSummaryPath();

        /// <summary>
        /// The reward lookups follow the Try pattern: the bool result tells whether path is usable
        /// for that reward type, so check it before loading from path.
        /// </summary>
        bool TryResolveMiniGameRewardPath(RewardType type, out string path);

        bool TryResolveFlyRewardPath(RewardType type, out string path);
    }
}
