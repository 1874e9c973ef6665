using System.Threading.Tasks;
using BB.App.Map.Animations;
using BB.App.Map.Animations.Handlers;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.Bingo.Events;
using BB.Controllers;
using BB.Controllers.Events;
using BB.Features.Controllers;
using BB.Features.Events;
using BB.Features.Map.Dialogs.Events;
using BB.Features.Map.Events;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Promos;
using BB.Gifting;
using BB.Gifting.Events;
using BB.MEAchievementBadges;
using BB.MonosyneExt.Utils;
using BB.Promos;
using BB.RewardPurchase;
using BB.RewardPurchase.Events;
using BB.RewardResults;
using BB.RewardResults.Events;
using BB.SlotMachine;
using BB.SlotsResults.Events;
using BB.Tournaments;
using BB.TournamentSelectMenus.Events;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils.ActionScheduling;
using Monosyne.Utils.Tween;
using XLog;


namespace BB.App.Map.Slots
{
    /// <summary>
    /// The slots map runs no lobby animations; execution finishes at once for any controller.
    /// </summary>
    public class SlotMapAnimationExecutor : IMapAnimationExecutor
    {
        public Task ExecuteAsync(ControllerBase controller)
        {
            return Task.CompletedTask;
        }
    }
}
