/*
 * Holds the Quests feature's shared constants and a logger helper, so that every logger it hands
 * out shares the "Quests." name prefix.
 */
using BB.Controllers;
using BB.Features.QuestsV2.Common;
using BB.Features.QuestsV2.QuestsScreen.Commands;
using BB.Features.QuestsV2.QuestsScreen.Common;
using BB.Features.QuestsV2.QuestsScreen.Communication;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab;
using BB.Features.QuestsV2.QuestsScreen.Tabs.RewardTab;
using BB.Features.QuestsV2.QuestsScreen.Views;
using BB.Features.QuestsV2.QuestsScreen.Views.ErrorPopup;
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
    public static class QuestsFeature
    {
        public const string FeaturePrefix = "Quests";
        public const string Scope = "Quests.Scope";
        
        public static Logger GetLogger(string tag)
        {
            // For tag "Bootstrapper" this asks the default log manager for a logger named
            // "Quests.Bootstrapper".
            return LogManager.Default.GetLogger($"{FeaturePrefix}.{tag}");
        }
    }
}
