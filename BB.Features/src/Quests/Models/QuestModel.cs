/*
 * Quest data that combines server fields with layout data, plus a check for a layout that shows
 * modes with none configured.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.Quests.Models
{
    public class QuestModel
    {
        public string Id;
        public int VersionId;
        public int CityId;

        public bool IsMegaQuest;
        public QuestType Type;
        
        // Data from server
        public string Title;
        public long StartTime;
        public long EndTime;
        /// <summary>
        /// The quest-complete controller sets this to 0 before building the quest's description
        /// view.
        /// </summary>
        public int Progress;
        public int ProgressGoal;
        public RewardModel[] Rewards;
        public int[] Modes;
        public RelationModel[] Relations;
        
       
        // Data from Layout Service
        public LayoutModel Layout;
        public RewardBannerModel RewardBanner;
    }
    
    public static class QuestModelExtensions
    {
        /// <summary>
        /// True when the layout asks to show modes but Modes is null or empty. Layout must be
        /// non-null here, or the call throws.
        /// </summary>
        public static bool HasInvalidModesConfiguration(this QuestModel model)
        {
            return model.Layout.NeedToShowModes && model.Modes.IsNullOrEmpty();
        }
    }
}
