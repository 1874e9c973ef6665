/*
 * Keeps the live list of active boosts and raises events as boosts enter and leave it. Update
 * drains the repository, moving each boost that has started or expired out of it, and Activate
 * keeps only the active, non-duplicate ones. A GameTimer ticking every BoostCheckTimeOutMs, plus
 * every game resume, runs OnElapsed to drop expired boosts and raise BoostExpired. Queries call
 * Update first, so they see boosts that have arrived since the last server check, while
 * check-update responses also trigger Update. Dispose must be called to detach the timer and the
 * resume subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Boosts.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Model;
using BB.MonosyneExt;
using Monosyne;

namespace BB.Features.Boosts {
  public class BoostsManager : IBoostsManager, IBoostsEventProducer, IDisposable, IBoostsEventDispatcher, ICheckUpdatesResponseProcessor {
    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check.
    /// </summary>
    public event Action<BoostModel> BoostActivated = a => { };
    public event Action<BoostModel> BoostExpired = a => { };

    private readonly IBoostsRepository _repository;
    private readonly GameEventAggregator _eventAggregator;
    private readonly List<BoostModel> _boosts;
    /// <summary>
    /// Scratch list for OnElapsed, so that _boosts is never changed while it is being enumerated.
    /// </summary>
    private readonly List<BoostModel> _expired;
    private readonly GameTimer _gameTimer;

    public BoostsManager(IBoostsRepository repository, IFramePulse pulser, GameEventAggregator eventAggregator) {
      _repository = repository;
      _eventAggregator = eventAggregator;
      _boosts = new List<BoostModel>();
      _expired = new List<BoostModel>();
      _gameTimer = new GameTimer(BoostsConstants.BoostCheckTimeOutMs, pulser, GameTimer.TimerMode.PingPong);
      _gameTimer.Elapsed += OnElapsed;
      // Runs once at construction, so boosts already in the repository are picked up and stale
      // ones dropped before the first timer tick.
      Update();
      OnElapsed();
      _eventAggregator.GameResumed.Subscribe(OnElapsed);
    }

    /// <summary>
    /// Returns an array snapshot. For example, with cityId 5 and includeGlobal true, the result
    /// holds active boosts of city 5 plus the global ones (CityId 0).
    /// </summary>
    public IEnumerable<BoostModel> GetActiveCityBoosts(int cityId, bool includeGlobal = true) {
      Update();

      var enumerable = _boosts.Where(b => b.Active);
      if (includeGlobal) {
        enumerable = enumerable.Where(b => b.CityId == cityId || b.Global);
      }
      else {
        enumerable = enumerable.Where(b => b.CityId == cityId);
      }
      return enumerable.ToArray();
    }

    public bool IsCityBoostActive(int cityId, BoostType type) =>
        GetActiveCityBoosts(cityId).Any(b => b.Type == type);

    /// <summary>
    /// Passes city 0 with includeGlobal on, and Global is CityId 0, so only global boosts come
    /// back.
    /// </summary>
    public IEnumerable<BoostModel> GetActiveGlobalBoosts() => GetActiveCityBoosts(BoostsConstants.GlobalBoostsCityId);
    /// <summary>
    /// Returns everything tracked, without Update or an Active filter, so it can include boosts
    /// that expired after the last timer tick.
    /// </summary>
    public IEnumerable<BoostModel> GetActiveBoosts() => _boosts.ToArray();

    public void Activate(BoostModel model) {
      // Inactive models are ignored, and EqualToBoost, which compares raw server timestamps, stops
      // the same boost from being added or announced twice.
      if (model.Active && !_boosts.Any(b => b.EqualToBoost(model))) {
        _boosts.Add(model);
        BoostActivated(model);
      }
    }

    public void Update() {
      // List returns a copy, so removing while looping is allowed. A boost not yet active is
      // left in the repository for a later update.
      foreach (var boost in _repository.List()) {
        if (!boost.Active && !boost.Expired) {
          continue;
        }
        _repository.Remove(boost);
        // An expired boost reaches this point too, but Activate rejects it because it is not
        // Active, so it is removed from the repository and dropped silently.
        Activate(boost);
      }
    }

    public void Dispose() {
      _eventAggregator.GameResumed.Unsubscribe(OnElapsed);
      _gameTimer.Elapsed -= OnElapsed;
      _gameTimer.Stop();
    }

    private void OnElapsed() {
      foreach (var boost in _boosts) {
        if (boost.Expired) {
          _expired.Add(boost);
        }
      }

      foreach (var boost in _expired) {
        _boosts.Remove(boost);
        BoostExpired(boost);
      }
      _expired.Clear();
    }

    public void Process(CheckUpdatesResponse checkUpdatesResponse) => Update();
  }
}
