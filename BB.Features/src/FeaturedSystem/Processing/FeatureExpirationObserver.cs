/*
 * Tracks features that have an end time, raises FeatureExpired when each one runs out, and tells
 * the repository to expire it. A single delay timer targets the nearest end, and adding a feature
 * with an earlier end restarts it. When the timer fires, the nearest feature and every other
 * tracked feature with exactly the same end are expired. The next nearest is then found and the
 * timer is set again. Dispose cancels the pending delay and blocks any new timer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Utils;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Processing
{
	public class FeatureExpirationObserver : IFeatureExpirationObserver
	{
		private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureExpirationObserver));

		private readonly IFeaturedSystemRepository _featuredSystemRepository;
		private readonly ITaskService _taskService;
		/// <summary>
		/// Holds only features with an end time, each at most once. AddAndCheckExpiration ignores
		/// duplicates and features without an end.
		/// </summary>
		private readonly List<FeatureModel> _featureModels;
		private readonly RepeatableCancellationTokenSource _cancellationTokenSource;
		private bool _isDisposed;

		/// <summary>
		/// Feature the running timer waits for; null until the first feature with an end time is
		/// added.
		/// </summary>
		private FeatureModel _nearestExpireFeature;

		public event Action<FeatureModel> FeatureExpired = delegate { };

		public FeatureExpirationObserver(IFeaturedSystemRepository featuredSystemRepository, ITaskService taskService)
		{
			_featuredSystemRepository = featuredSystemRepository;
			_taskService = taskService;
			_featureModels = new List<FeatureModel>();
			_cancellationTokenSource = new RepeatableCancellationTokenSource();
		}

		public void AddFeature(FeatureModel feature)
		{
			if (AddAndCheckExpiration(feature))
			{
				ChangeTimer(_nearestExpireFeature);
			}
		}

		public void Dispose()
		{
			_isDisposed = true;
			_cancellationTokenSource.Cancel();
			_featureModels.Clear();
		}

		private void OnTimer()
		{
			DoExpire(_nearestExpireFeature);
			// Features that share the exact same end are expired in the same pass, because the
			// timer is set for one feature only.
			FindAnotherExpiredFeatures(_nearestExpireFeature);
			TryFindNearestAndUpdateTimer();
		}

		private void DoExpire(FeatureModel feature)
		{
			FeatureExpired(feature);
			_featureModels.Remove(feature);

			Log.Info($"Expire feature [{feature.Id}]");

			_featuredSystemRepository.Expire(feature.Id);
		}

		private void FindAnotherExpiredFeatures(FeatureModel removingFeature)
		{
			// Iterates over a copy because DoExpire removes items from the list.
			foreach (var feature in _featureModels.ToArray())
			{
				if (feature.End == removingFeature.End)
				{
					DoExpire(feature);
				}
			}
		}

		private bool AddAndCheckExpiration(FeatureModel feature)
		{
			if (!_featureModels.Contains(feature))
			{
				if (feature.HasEndTime)
				{
					_featureModels.Add(feature);
					// Returns true only when the new feature becomes the nearest, e.g. it ends in
					// 5 minutes while the nearest ends in 10. A feature with a later end is stored
					// and picked up after the current timer fires.
					if (_nearestExpireFeature == null || _nearestExpireFeature.End > feature.End)
					{
						_nearestExpireFeature = feature;
						return true;
					}
				}
			}

			return false;
		}

		private void TryFindNearestAndUpdateTimer()
		{
			// When the list is empty, the nearest becomes null and no timer is set.
			if (TryFindNearest(out _nearestExpireFeature))
			{
				ChangeTimer(_nearestExpireFeature);
			}
		}

		private bool TryFindNearest(out FeatureModel feature)
		{
			if (_featureModels.IsNullOrEmpty())
			{
				feature = null;
				return false;
			}

			feature = _featureModels[0];
			for (var i = 1; i < _featureModels.Count; i++)
			{
				var candidate = _featureModels[i];
				if (candidate.HasEndTime)
				{
					if (feature.End > candidate.End)
					{
						feature = candidate;
					}
				}
			}

			return true;
		}

		private async void ChangeTimer(FeatureModel feature)
		{
			if (_isDisposed)
				return;

			// Cancels any earlier pending delay so that only one timer is live; the same source
			// then supplies the token for the new delay.
			_cancellationTokenSource.Cancel();

			// An end that is already past gives a zero or negative span and no timer at all, so
			// that feature is expired at once.
			var timeSpan = TimeSpan.FromMilliseconds(feature.End.Subtract(Time.Now).TotalMilliseconds);
			if (timeSpan.TotalMilliseconds > 0)
			{
				try
				{
					// A delay cancelled by a newer timer or by Dispose ends quietly without
					// expiring anything; an out-of-range span is only logged.
					await _taskService.DelayAsync(timeSpan, _cancellationTokenSource.Token);
					OnTimer();
				}
				catch (TaskCanceledException)
				{
				}
				catch (ArgumentOutOfRangeException)
				{
					Log.Info($"Expiration timer cannot be setted up, feature id ={feature.Id}");
				}
			}
			else
			{
				OnTimer();
			}
		}
	}
}
