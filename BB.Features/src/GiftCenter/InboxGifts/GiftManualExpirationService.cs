/*
 * Raises GiftExpired for an inbox gift view either when a given time is reached or when a feature
 * model expires. Time-based watches are independent async delays that end on their cancellation
 * token. Feature-based watches keep one FeatureExpired handler per feature UniqueId on an observer
 * created in the constructor. Dispose removes those handlers and disposes the observer.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Processing;
using BB.Features.GiftCenter.Views;
using Monosyne.Utils;

namespace BB.Features.GiftCenter.InboxGifts
{
	internal class GiftManualExpirationService : IGiftManualExpirationService, IDisposable
	{
		public event Action<IInboxGiftItemView> GiftExpired = delegate (IInboxGiftItemView a)
		{
		};

		public GiftManualExpirationService(Func<IFeatureExpirationObserver> featureExpirationObserver)
		{
			_featureExpirationObserver = featureExpirationObserver();
			_subscriptions = new Dictionary<ulong, Action<FeatureModel>>();
		}

		/// <summary>
		/// Task.Delay cannot wait longer than int.MaxValue milliseconds (about 24.8 days), so
		/// longer spans are waited in chunks. For example, 30 days becomes one 24.8-day wait and
		/// then about 5.2 days. A zeroTime already in the past raises the event at once.
		/// Cancellation is swallowed only when it comes from this token.
		/// </summary>
		public async void WatchGiftExpiration(IInboxGiftItemView view, DateTime zeroTime, CancellationToken token)
		{
			try
			{
				DateTime currentTime = Time.Now;
				if (zeroTime > currentTime)
				{
					TimeSpan remaining = zeroTime - currentTime;
					TimeSpan maxDelay = TimeSpan.FromMilliseconds(int.MaxValue);
					while (remaining > maxDelay)
					{
						await Task.Delay(maxDelay, token);
						remaining -= maxDelay;
					}
					await Task.Delay(remaining, token);
				}
				if (!token.IsCancellationRequested)
				{
					this.GiftExpired(view);
				}
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested)
			{
			}
		}

		/// <summary>
		/// A new watch for the same UniqueId replaces the earlier handler. The handler matches the
		/// expired feature by reference, so an equal but different instance does not raise the
		/// event.
		/// </summary>
		public void WatchFeatureExpiration(IInboxGiftItemView view, FeatureModel feature)
		{
			Action<FeatureModel> action;
			if (this._subscriptions.TryGetValue(feature.UniqueId, out action))
			{
				this._featureExpirationObserver.FeatureExpired -= action;
			}
			Action<FeatureModel> action2 = delegate (FeatureModel f)
			{
				if ((object)f == (object)feature)
				{
					this.GiftExpired(view);
				}
			};
			this._featureExpirationObserver.AddFeature(feature);
			this._featureExpirationObserver.FeatureExpired += action2;
			this._subscriptions[feature.UniqueId] = action2;
		}

		public void Dispose()
		{
			foreach (Action<FeatureModel> action in this._subscriptions.Values)
			{
				this._featureExpirationObserver.FeatureExpired -= action;
			}
			this._featureExpirationObserver.Dispose();
		}

		private readonly IFeatureExpirationObserver _featureExpirationObserver;

		private readonly Dictionary<ulong, Action<FeatureModel>> _subscriptions;
	}
}
