/*
 * Plays a PvP duel locally for the tutorial, standing in for a networked communication service.
 * ConnectAsync builds the tutorial model and starts a repeating timer at the configured ball-call
 * interval. The first timer elapse starts the duel; later elapses push the full ball order once,
 * then advance model time and apply the scripted opponent daubs. Player requests passed to Send
 * are handled against the same model, and every outcome is raised on the duel event bus as DTOs,
 * so the rest of the duel code receives them as if a server had sent them. Send and the timer
 * assume ConnectAsync has set the model.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication;
using BB.Features.Pvp.Duel.Communication.Dtos;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Communication.Requests;
using BB.Features.Pvp.Duel.Events;
using BB.Features.Pvp.Duel.Modules.BallPanel;
using BB.Features.Pvp.Duel.Modules.Tutorial.Models;
using BB.Features.Utils.TimeServices;
using BB.Messaging;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using Newtonsoft.Json;
using System.Threading;
using System;

namespace BB.Features.Pvp.Duel.Modules.Tutorial
{
  internal sealed class PvpTutorialCommunicationService : IPvpDuelCommunicationService
  {
    private readonly IPvpTutorialBingoPatternValidator _patternValidator;
    private readonly IPvpTutorialModelFactory _duelModelFactory;
    private readonly IPvpTutorialInfoProvider _infoProvider;
    private readonly IPvpTutorialDaubApplier _daubApplier;
    private readonly IPvpDuelEventBus _duelEventBus;
    private readonly ITimeProvider _timeProvider;
    private readonly IPvpBallCaller _ballCaller;
    private readonly IPvpDataContext _context;
    private readonly IFramePulse _framePulse;
    private GameTimer _tutorialTimer;
    private PvpTutorialModel _model;
    private bool _ballsPushed;

    public PvpTutorialCommunicationService(
      IPvpDataContext context,
      ITimeProvider timeProvider,
      IPvpDuelEventBus duelEventBus,
      IPvpTutorialDaubApplier daubApplier,
      IPvpTutorialInfoProvider infoProvider,
      IPvpTutorialModelFactory duelModelFactory,
      IPvpTutorialBingoPatternValidator patternValidator,
      IFramePulse framePulse,
      IPvpBallCaller ballCaller)
    {
      _context = context;
      _infoProvider = infoProvider;
      _timeProvider = timeProvider;
      _duelEventBus = duelEventBus;
      _daubApplier = daubApplier;
      _duelModelFactory = duelModelFactory;
      _patternValidator = patternValidator;
      _framePulse = framePulse;
      _ballCaller = ballCaller;
    }

    public async Task<IOperationResult<PvpDuelMessagingConnectResult>> ConnectAsync(CancellationToken token)
    {
      var modelOp = await _duelModelFactory.CreateAsync(token);
      // A cancelled model creation returns an empty result and leaves the timer and model unset.
      if (modelOp.IsCancelled || token.IsCancellationRequested)
        return new OperationResult<PvpDuelMessagingConnectResult>();

      _model = modelOp.Result;
      // The info provider gets the same model instance, so other tutorial modules see its state
      // changes.
      _infoProvider.Tutorial = _model;
      _tutorialTimer = new GameTimer(0, _model.Config.BallCallIntervalMs, _framePulse);
      _tutorialTimer.Elapsed += OnTimerElapsed;
      // Reset before Start so the first elapse comes one full interval after connecting.
      _tutorialTimer.Reset();
      _tutorialTimer.Start();
      
      return new OperationResult<PvpDuelMessagingConnectResult>(
        new PvpDuelMessagingConnectResult(true, null, null));
    }

    /// <summary>
    /// Nothing is connected, so disconnecting has no work to do.
    /// </summary>
    public Task DisconnectAsync(CancellationToken token)
    {
      return Task.CompletedTask;
    }

    public void Send(string message)
    {
    }

    public void Send<T>(string message, T dto) where T : MessagingServiceRequest
    {
      // Request types other than these three are ignored.
      switch (dto)
      {
        case PvpPowerupUseRequest powerupUsedRequest:
          UsePowerup(powerupUsedRequest);
          break;

        case PvpSquareDaubRequest squareDaubRequest:
          DaubSquare(squareDaubRequest);
          break;

        case PvpBingoCallRequest _:       
          CallBingo();
          break;
      }
    }

    public void Dispose()
    {
      // The timer is null when ConnectAsync was cancelled or never ran.
      if (_tutorialTimer != null)
      {
        _tutorialTimer.Stop();
        _tutorialTimer.Elapsed -= OnTimerElapsed;
      }
      _ballCaller.Stop();
    }

    private void OnTimerElapsed()
    {
      // The first elapse only starts the duel; balls and opponent daubs begin on the next one.
      if (!_model.IsStarted)
      {
        StartDuel();
        return;
      }

      if (_model.IsFinished)
        return;

      // The whole configured ball order is raised in one event, once per service instance.
      if (!_ballsPushed)
      {
        _duelEventBus.Raise(new PvpBallsDto
        {
          numbers = _model.Config.BallsOrder
        });
        _ballsPushed = true;
      }
        
      _model.UpdateTime();
      var updatedSquares = _daubApplier.ApplyOpponentDaubs(_model.OpponentCard);
      UpdateSquares(_model.OpponentCard.userId, updatedSquares);
    }

    private void StartDuel()
    {
      // The model receives the inverse of the current duel's ShowDuelRewards flag and returns the
      // event to raise.
      _duelEventBus.Raise(_model.Start(!_context.Event.CurrentDuel.ShowDuelRewards));
    }

    private void UsePowerup(PvpPowerupUseRequest powerupUsedRequest)
    {
      switch (powerupUsedRequest.type)
      {
        // Unrecognised powerup types fall through and raise nothing.
        case "JACK_IN_A_BOX":
          var jackUpdate = _daubApplier.ApplyJackInABox(_model.Config, _model.UserCard);
          UpdateSquares(_model.UserCard.userId, jackUpdate);
          break;
        
        case "WHACK_A_MOLE":
          var wackUpdate = _daubApplier.ApplyWackAMole(_model.Config, _model.UserCard);
          UpdateSquares(_model.UserCard.userId, wackUpdate);
          break;
        
        case "FOG":
          // Fog produces a DTO from the model instead of card updates.
          var fogUsedDto = _model.ProcessFogRequest(powerupUsedRequest);
          _duelEventBus.Raise(fogUsedDto);
          break;
      }
    }

    private void DaubSquare(PvpSquareDaubRequest squareDaubRequest)
    {
      var updatedSquares = _daubApplier.ApplyManualDaub(_model.Config, _model.UserCard, squareDaubRequest.index);
      UpdateSquares(_model.UserCard.userId, updatedSquares);
    }

    private void UpdateSquares(string userId, PvpSquareDto[][] updatedSquares)
    {
      // Empty update groups are dropped; if every group is empty no event is raised at all.
      var nonZeroLength = updatedSquares.Where(u => u.Length != 0).ToArray();
      if (nonZeroLength.Length != 0)
      {
        var updatesDto = CreateUpdatedCardDto(userId, nonZeroLength);
        _duelEventBus.Raise(updatesDto);  
      }
    }

    private void CallBingo()
    {
      // An invalid pattern raises a bad-bingo event instead of finishing the duel.
      if (_patternValidator.IsPatternValid(_model.Config, _model.UserCard))
        _duelEventBus.Raise(_model.CallPlayerBingo());
      else
        _duelEventBus.Raise(new PvpBadBingoDto());
    }

    /// <summary>
    /// Each group of squares becomes its own update collection, stamped with the current time in
    /// Unix milliseconds.
    /// </summary>
    private PvpUpdatedCardDto CreateUpdatedCardDto(string userId, PvpSquareDto[][] updates) => new PvpUpdatedCardDto
    {
      userId = userId,
      Timestamp = _timeProvider.Now.ToUnixMillisecondsTime(),
      updates = updates.SelectArray(u => new PvpUpdatedSquaresCollectionDto
      {
        squares = u
      })
    };
  }
}
