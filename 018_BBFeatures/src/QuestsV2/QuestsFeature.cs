using BB.Controllers;
using BB.Features.FeaturedSystem.LiveOpsFeatureManager;
using BB.Features.QuestsV2.Common;
using BB.Features.QuestsV2.Common.AnimationPresenter;
using BB.Features.QuestsV2.Common.Components;
using BB.Features.QuestsV2.Common.Description;
using BB.Features.QuestsV2.Common.InAppNotifications;
using BB.Features.QuestsV2.Common.PlayedQuestsStorage;
using BB.Features.QuestsV2.Common.PlayedQuestsStorage.Models;
using BB.Features.QuestsV2.Common.ProgressFormatter.Formatters;
using BB.Features.QuestsV2.Common.QuestActionPathProviders;
using BB.Features.QuestsV2.Common.QuestRewardTexts;
using BB.Features.QuestsV2.Common.QuestStates;
using BB.Features.QuestsV2.Common.QuestViews;
using BB.Features.QuestsV2.Common.QuestViews.Displayers;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Payouts;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.ProgressBar;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestEnds;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.AbstractDynamicProgressComponent;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.ComboProgress;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.CollectRewardProgress;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.Parallax;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.SpinProgress;
using BB.Features.QuestsV2.Common.QuestViews.GameQuests.Views.QuestProgresses.StackProgress;
using BB.Features.QuestsV2.DailyQuest.QuestView;
using BB.Features.QuestsV2.QuestsScreen.Commands;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.CategoryGrids;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.CategoryGrids.Items;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.ProgressBar;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab.Entries;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab.Views;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
using BB.Features.QuestsV2.References.Common;
using BB.Features.QuestsV2.Results.Grids;
using BB.Features.QuestsV2.Results.ResultPopups;
using BB.Features.QuestsV2.Results.RewardAnimations;
using BB.Features.QuestsV2.Settings;
using BB.Features.Seasons.QuestsV2;
using BB.Features.TournamentsQuests;
using Ioc;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Common;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Scene2D;
using Monosyne.Tools;
using XLog;

namespace BB.Features.QuestsV2
{
    /// <summary>
    /// Shared name prefix and scope key for the quests feature.
    /// </summary>
    public static class QuestsFeature
    {
        public const string FeaturePrefix = "Quests";
        public const string Scope = "Quests.Scope";
        
        /// <summary>
        /// Logger names get the feature prefix, so tag "Screen" becomes the logger "Quests.Screen".
        /// </summary>
        public static Logger GetLogger(string tag)
        {
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}");
        }
    }
}
