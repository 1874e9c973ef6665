/*
 * Plays a tile that raises adventure progress, mirroring the decrease handler except that it uses
 * the increase fly item, the increase tile model and isIncrease set to true. It awaits the dice
 * being hidden and notes whether the step moves to another mission. It then stores the new
 * progress in the context, which the animator reads afterwards. If the fly item operation does not
 * report completion, the stored progress stays but no animation plays.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Adventure.Data;
using BB.Features.Dice.Adventure.Factories;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Common;
using BB.Features.Dice.Communication.Models.GetData.Actions;
using BB.Features.Dice.Communication.Models.GetData.Adventure;
using BB.Features.Dice.Communication.Models.Roll.Actions;

namespace BB.Features.Dice.Adventure.Actions.UpdateProgress
{
    internal class AdventureIncreaseProgressActionHandler : IAdventureIncreaseProgressActionHandler
    {
        private readonly DiceEventAggregator _eventAggregator;
        private readonly IAdventureMinigameContext _context;
        private readonly IAdventureViewsFactory _adventureViewsFactory;
        private readonly IAdventureUpdateProgressAnimator _updateProgressAnimator;

        public AdventureIncreaseProgressActionHandler(
            DiceEventAggregator eventAggregator,
            IAdventureMinigameContext context,
            IAdventureViewsFactory adventureViewsFactory,
            IAdventureUpdateProgressAnimator updateProgressAnimator)
        {
            _eventAggregator = eventAggregator;
            _context = context;
            _adventureViewsFactory = adventureViewsFactory;
            _updateProgressAnimator = updateProgressAnimator;
        }

        public async Task HandleAsync(
            IncreaseProgressStepActionModel<AdventureProgressModel> actionModel,
            IAdventureMinigameView minigameView,
            ControllerBase controller,
            IViewContext viewContext,
            CancellationToken token)
        {
            // If cancellation is seen after the dice are hidden, the handler returns before
            // touching the context.
            await _eventAggregator.HideDiceRequested.Fire();
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Must be read before SetProgress. Example: the context is on mission 0 and the step
            // reports mission 1, so the flag is true and the animator resets the bar instead of
            // moving it.
            var isMissionChanged = actionModel.Progress.CurrentMissionIndex != _context.CurrentMissionIndex;
            
            _context.SetProgress(actionModel.Progress);
            
            var flyItemViewOperation =
                await _adventureViewsFactory.CreateIncreaseAdventureProgressFlyItemViewAsync(_context.ThemeName, token);
            if (flyItemViewOperation.IsCompleted)
            { 
                var flyItemView = flyItemViewOperation.Result;
                
                // Reads the current tile's action as IncreaseAdventureProgressTileActionModel for
                // its SkinType, so the meeple must be on such a tile.
                var tileAction = _context.GetCurrentTileAction<IncreaseAdventureProgressTileActionModel>();
            
                await _updateProgressAnimator.AnimateProgressAsync(tileAction.SkinType, minigameView, 
                    flyItemView, true, isMissionChanged, token);
                
                // Disposed only after the awaited animation, once the sequence has removed it from
                // the meeple placeholder.
                flyItemView.Dispose();
            }
        }
    }
}
