/*
 * Gathers promos from a set of providers into a map keyed by promo type, takes a snapshot of the
 * active ones whenever cards are bought or a round summary completes, and runs one timer on the
 * soonest-ending finite promo in that snapshot to raise PromoEnded. Start collects, snapshots,
 * subscribes and starts the timer; Stop clears the snapshot, unsubscribes and disposes the timer.
 * City event updates refresh only the map, so the snapshot and timer change on the next round
 * event.
 */
using BB.Features.CityEvents;
using BB.Bingo.Room.Common.Events;
using BB.Utils;
using Monosyne;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Common.Promo {
  [NotNull]
  internal class BingoRoomPromosService : IBingoRoomPromosService {
    private readonly ICityEventsEventsProducer _cityEventsEventsProducer;
    private readonly BingoEventAggregator _bingoEventAggregator;
    private readonly IBingoRoomPromoProvider[] _promoProviders;
    private readonly IFramePulse _framePulse;

    public event Action<IPromo> PromoActivated = _ => { };
    public event Action RoundActivePromosUpdated = () => { };
    public event Action<IPromo> PromoEnded = _ => { };

    /// <summary>
    /// Replaced wholesale by CollectPromo, so a type no provider returns any more drops out; if two
    /// providers return the same type, the later one in the array wins.
    /// </summary>
    private Dictionary<PromoType, IPromo> _promos = new Dictionary<PromoType, IPromo>();

    private IPromoTimer _shortestPromoTimer;

    /// <summary>
    /// Snapshot read by the queries whose names mention Round, so those answers can lag behind the
    /// live IsActive values in _promos.
    /// </summary>
    private IReadOnlyCollection<IPromo> RoundPromos = Array.Empty<IPromo>();

    public BingoRoomPromosService(
      [NotNull] IFramePulse framePulse,
      [NotNull] ICityEventsEventsProducer cityEventsEventsProducer,
      [NotNull] BingoEventAggregator bingoEventAggregator,
      [NotNull] IBingoRoomPromoProvider[] promoProviders) {
      _framePulse = framePulse;
      _cityEventsEventsProducer = cityEventsEventsProducer;
      _bingoEventAggregator = bingoEventAggregator;
      _promoProviders = promoProviders;
    }

    public void Start() {
      CollectPromo();
      UpdateRoundActivePromos();

      _cityEventsEventsProducer.Updated += OnEventsUpdated;
      _bingoEventAggregator.Room.CardsBought.Subscribe(OnCardsBought);
      _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);

      StartShortestPromoTimer();
    }

    public void Stop() {
      RoundPromos = Array.Empty<IPromo>();

      _cityEventsEventsProducer.Updated -= OnEventsUpdated;
      _bingoEventAggregator.Room.CardsBought.Unsubscribe(OnCardsBought);
      _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);

      StopShortestPromoTimer();
    }

    public bool IsPromoActive(PromoType type) {
      return _promos.TryGetValue(type, out var promo) && promo.IsActive;
    }

    public bool IsAnyPromoActive([NotNull] params PromoType[] types) {
      return types.Any(IsPromoActive);
    }

    public bool IsAnyPromoActiveInRound([NotNull] params PromoType[] types) {
      if (types.Length == 0) {
        throw new InvalidOperationException("Types list has to contain at least one element!");
      }

      // Checks membership in the snapshot rather than calling IsPromoActive, so a promo that went
      // inactive mid-round still counts.
      return RoundPromos.Any(promo => types.Contains(promo.Type));
    }

    public bool TryGetLongestRoundPromo(out IPromo promo, [NotNull]Predicate<IPromo> predicate) {
      var filteredPromos = RoundPromos
        .Where(p => predicate(p) && !p.IsInfinite)
        .ToArray();

      // Infinite promos are filtered out, so a snapshot holding only infinite promos yields false
      // here.
      if (filteredPromos.Length == 0) {
        promo = null;
        return false;
      }

      promo = filteredPromos.MaxBy(p => p.EndTime);
      return true;
    }

    public bool TryGetShortestRoundPromo(out IPromo promo, [NotNull]Func<IPromo, bool> condition) {
      var filteredPromos = RoundPromos
        .Where(p => condition(p) && !p.IsInfinite)
        .ToArray();

      if (filteredPromos.Length == 0) {
        promo = null;
        return false;
      }

      promo = filteredPromos.MinBy(p => p.EndTime);
      return true;
    }

    public bool TryGetActivePromo<T>(PromoType type, out T promo) where T : class, IPromo {
      if (_promos.TryGetValue(type, out var basePromo) && basePromo.IsActive) {
        // An active promo of another class gives false with promo set to null.
        promo = basePromo as T;
        return promo != null;
      }

      promo = default;
      return false;
    }

    public IReadOnlyList<IPromo> GetActivePromos() {
      return _promos.Select(p => p.Value).Where(w => w.IsActive).ToArray();
    }

    /// <summary>
    /// The new timer picks again from the same snapshot filtered by IsActive, so it moves on only
    /// once the ended promo reports inactive.
    /// </summary>
    private void OnShortestPromoStopped(TimeSpan elapsed, IPromo promo) {
      StopShortestPromoTimer();
      PromoEnded(promo);
      StartShortestPromoTimer();
    }

    private void OnEventsUpdated() {
      CollectPromo();
    }

    private void OnCardsBought() {
      UpdateRoundActivePromos();
      RestartShortestPromoTimer();
    }

    private void OnRoundSummaryCompleted() {
      UpdateRoundActivePromos();
      RestartShortestPromoTimer();
    }

    private void CollectPromo() {
      var promos = new Dictionary<PromoType, IPromo>();

      foreach (var promoProvider in _promoProviders) {
        if (!promoProvider.TryGetPromo(out var promo)) {
          continue;
        }

        // Compared against the old map before the swap below. Example: previous {A}, providers
        // return A and B, so only B raises PromoActivated; a type that disappears raises nothing
        // here.
        if (!_promos.ContainsKey(promo.Type)) {
          PromoActivated(promo);
        }

        promos[promo.Type] = promo;
      }

      _promos = promos;
    }

    private void UpdateRoundActivePromos() {
      RoundPromos = GetActivePromos();
      RoundActivePromosUpdated();
    }

    private void StartShortestPromoTimer() {
      // Chooses the earliest EndTime among active, finite promos in the snapshot; with none, no
      // timer runs and the field stays null.
      if (TryGetShortestRoundPromo(out var promo, (p) => p.IsActive)) {
        _shortestPromoTimer = new PromoTimer(promo);
        _shortestPromoTimer.Stopped += OnShortestPromoStopped;
        _shortestPromoTimer.Start(_framePulse);
      }
    }

    private void StopShortestPromoTimer() {
      if (_shortestPromoTimer == null) {
        return;
      }

      // The handler is detached and the field nulled, so a second Stop or Restart finds nothing to
      // stop.
      _shortestPromoTimer.Stopped -= OnShortestPromoStopped;
      _shortestPromoTimer.Dispose();
      _shortestPromoTimer = null;
    }

    private void RestartShortestPromoTimer() {
      StopShortestPromoTimer();
      StartShortestPromoTimer();
    }
  }
}
