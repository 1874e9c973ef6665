/*
 * Runs the Catch and Fire round mini-game as a chain of tiers. The showing flow loads the first
 * tier's content view. Play then fades the room music, loops the mini-game music, and runs one
 * child controller per tier. Between tiers an unlock view is shown, the tier content is swapped,
 * and progress levels are recalculated from the model. _tierContentView is the shared state: null
 * means there is nothing to play. After each await, IsGameAlive or IsGameDead is checked again, so
 * that views created after the game ended are disposed instead of attached.
 */
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Commands;
using BB.Controllers;
using Core;
using Core.Utils;
using Monosyne.Scene.V3;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame
{
  internal class CatchAndFireMiniGame : BingoMiniGameBase<ICatchAndFireMiniGameView, CatchAndFireMiniGameModel>
  {
    private readonly CatchAndFireConfig _config;
    private readonly ICreateControllerCommand _createControllerCommand;
    private readonly ICatchAndFireViewsFactory _catchAndFireViewsFactory;
    private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
    private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
    /// <summary>
    /// Sound player for the CatchAndFire modifier, taken from the mods provider; it plays the
    /// mini-game's own music.
    /// </summary>
    private readonly BB.Bingo.Common.Sounds.IBingoSoundPlayer _soundPlayer;
    /// <summary>
    /// Content of the current tier; null before loading, after a load that did not complete, and
    /// briefly while tiers are being swapped.
    /// </summary>
    private ICatchAndFireTierContentView _tierContentView;

    public CatchAndFireMiniGame(
      CatchAndFireMiniGameModel model,
      ICatchAndFireMiniGameView view,
      CatchAndFireConfig config,
      Func<IPromosManager> roundPromosManagerCreateFunc,
      IMiniGamePromoViewFactory promoTimerViewFactory,
      ControllerBase controller,
      ICreateControllerCommand createControllerCommand,
      ICatchAndFireViewsFactory catchAndFireViewsFactory,
      IBffModuleInfoProvider bffModuleInfoProvider,
      IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
      IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
      : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
    {
      this._config = config;
      this._createControllerCommand = createControllerCommand;
      this._catchAndFireViewsFactory = catchAndFireViewsFactory;
      this._bffModuleInfoProvider = bffModuleInfoProvider;
      this._bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
      this._soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.CatchAndFire);
    }

    public override RoundMiniGamePriority Priority => RoundMiniGamePriority.CatchAndFire;

    private bool IsTierContentCreated => this._tierContentView != null;

    public override Task OnShowingAsync(CancellationToken token)
    {
      Flow flow = new Flow(token, nameof (OnShowingAsync));
      flow.WithTask((Func<Task>) (() => base.OnShowingAsync(token)));
      // Loading the tier content is part of the showing flow, so PlayGameInternalAsync later finds
      // either the loaded view or null.
      flow.WithTask((Func<Task>) (() => this.LoadTierContentAsync(token)));
      return flow.Run();
    }

    public override async Task PlayGameAsync(CancellationToken token)
    {
      await base.PlayGameAsync(token);
      if (this.IsGameDead)
      {
        // The game ended during base play, so content loaded while showing is disposed here rather
        // than left attached.
        if (this.IsTierContentCreated)
          this._tierContentView.Dispose();
      }
      else
      {
        // Room music is faded using the configured low volume and fade duration, driven by the
        // view's frame pulse; the returned handle spans the whole inner game.
        using (this._bingoRoomSoundsPlayer.FadeRoomBackMusicModal(1f, this._config.CityMusicLowVolume, this._config.FadeCityMusicVolumeDurationMs, this.MiniGameView.FramePulse))
        {
          this._soundPlayer.PlaySound("sound_music", true, false, false);
          try
          {
            await this.PlayGameInternalAsync(token);
          }
          finally
          {
            // Runs even if the inner game throws, as the fade is undone by the using block.
            this._soundPlayer.StopSound("sound_music");
          }
        }
      }
    }

    private async Task LoadTierContentAsync(CancellationToken token)
    {
      OperationResult<ICatchAndFireTierContentView> operationResult = await this._catchAndFireViewsFactory.CreateTierContentViewAsync(this.MiniGameModel, this._config, this._bffModuleInfoProvider.SelectedModeIndex, token);
      // A load that did not complete leaves _tierContentView unchanged, which is null on the first
      // load and after a tier swap.
      if (!operationResult.IsCompleted)
        return;
      if (this.IsGameAlive)
      {
        this._tierContentView = operationResult.Result;
        this.MiniGameView.AddTierContent(this._tierContentView);
      }
      else
        operationResult.Result.Dispose();
    }

    private async Task PlayGameInternalAsync(CancellationToken token)
    {
      if (!this.IsTierContentCreated)
        return;
      await this.RunTierGameAsync(token);
      // Further tiers run back to back for as long as the model reports IsTierRecomplete and the
      // game is alive.
      while (this.IsGameAlive && this.MiniGameModel.IsTierRecomplete())
        await this.RunNextTierGameAsync(token);
      if (this.IsGameAlive && this.MiniGameModel.IsTierEndReached)
      {
        // If the last level of PreviousMap ends at 100 and CurrentProgress is 100, only the final
        // unlock view is shown, hidden and removed. At 90, one more tier is run instead.
        if (this.MiniGameModel.CurrentProgress >= this.MiniGameModel.PreviousMap.Levels.Last<CatchAndFireLevelModel>().End)
        {
          Flow flow = new Flow(token, "ShowFinalUnlockTierViewFlow");
          flow.WithTask((Func<Task>) (() => this.ShowUnlockTierViewAsync(token)));
          flow.WithTask((Func<Task>) (() => this.MiniGameView.UnlockTierView.HideAsync()));
          flow.WithVoid((Action) (() => this.MiniGameView.RemoveUnlockTierView()));
          await flow.Run().WithFastCancellationSafe(token);
        }
        else
          await this.RunNextTierGameAsync(token);
      }
    }

    private async Task RunTierGameAsync(CancellationToken token)
    {
      CatchAndFireMiniGameController.Parameters controllerParameters = new CatchAndFireMiniGameController.Parameters(this.MiniGameModel, this._tierContentView, this._config);
      // Each tier controller gets a fresh child view context, which is disposed once the awaited
      // controller call returns.
      using (IViewContext child = this.Controller.ViewContext.CreateChild())
        await this._createControllerCommand.CreateAndAddControllerAsync<CatchAndFireMiniGameController, CatchAndFireMiniGameController.Parameters, Monosyne.Unit>(this.Controller, controllerParameters, viewContext: child, token: token);
    }

    private async Task RunNextTierGameAsync(CancellationToken token)
    {
      // The unlock view is shown over the old content before that content is removed, so its tier
      // id comes from StartProgressLevel before recalculation.
      await this.ShowUnlockTierViewAsync(token);
      if (this.IsGameDead)
        return;
      this.MiniGameView.RemoveTierContent();
      this._tierContentView = null;
      // The model is recalculated before loading because the factory builds the new content view
      // from this model.
      this.MiniGameModel.CalculateProgressLevels(this.MiniGameModel.NextTierStartProgress);
      await this.LoadTierContentAsync(token);
      // The removed tier's content is no longer referenced, so IsTierContentCreated is true only
      // if this load created the new content.
      if (this.IsTierContentCreated)
      {
        if (this.IsGameDead)
        {
          this._tierContentView.Dispose();
        }
        else
        {
          // The unlock view is hidden and removed before the new tier's controller starts.
          Flow flow = new Flow(token, "HideUnlockTierAndRunNextTierFlow");
          flow.WithTask((Func<Task>) (() => this.MiniGameView.UnlockTierView.HideAsync()));
          flow.WithVoid((Action) (() => this.MiniGameView.RemoveUnlockTierView()));
          flow.WithTask((Func<Task>) (() => this.RunTierGameAsync(token)));
          await flow.Run();
        }
      }
    }

    private async Task ShowUnlockTierViewAsync(CancellationToken token)
    {
      OperationResult<ICatchAndFireUnlockTierView> operationResult = await this._catchAndFireViewsFactory.CreateUnlockTierViewAsync(this.MiniGameModel.StartProgressLevel.TierId, token);
      // Only cancellation returns without a view; otherwise the result is used.
      if (operationResult.IsCancelled)
        return;
      ICatchAndFireUnlockTierView result = operationResult.Result;
      if (this.IsGameDead)
      {
        result.Dispose();
      }
      else
      {
        // The view is added and its show animation awaited; callers hide and remove it afterwards.
        this.MiniGameView.AddUnlockTierView(result);
        await result.ShowAsync();
      }
    }
  }
}
