/*
 * Base for observers that turn a feature carrying a game config into a custom skin and fall back
 * to the default skin when the feature ends. For a new feature id, the config component is
 * deserialized into Config. If the subclass agrees, the custom skin is applied and a countdown to
 * the feature's end is started. When the countdown stops, the default skin is restored and
 * SkinExpired is raised. Re-processing the current feature reverts when the subclass says the skin
 * is no longer actual, or updates it when the end changed. Subclasses raise the appeared and
 * updated events through SetupCustomSkin and UpdateCustomSkin.
 */
using System;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Utils;
using Monosyne;

namespace BB.Features.FeaturedSystem.Skin
{
	public abstract class FeatureSkinObserverBase<TConfig, TResult> : IFeatureSkinObserverBase<TResult>, IDisposable
		where TConfig : GameConfigBase
	{
		private readonly IGameConfigConverter _gameConfigConverter;
		private readonly Game _game;

		private FeatureModel _currentFeature;
		private Countdown _expiredTimer;

		public event Action<ulong> SkinExpired = delegate { };
		public event Action<TResult> SkinUpdated = delegate { };
		public event Action<ulong, TResult> SkinAppeared = delegate { };

		protected FeatureSkinObserverBase(IGameConfigConverter gameConfigConverter, Game game)
		{
			_gameConfigConverter = gameConfigConverter;
			_game = game;
		}

		protected TConfig Config { get; private set; }

		public void ProcessExistedFeature()
		{
			ProcessConfigFeature(_currentFeature);
		}

		public async void ProcessConfigFeature(FeatureModel feature)
		{
			// A matching id means the feature is already current, so only its validity and end
			// time are rechecked.
			if (_currentFeature != null && feature.Id == _currentFeature.Id)
			{
				if (!IsCurrentCustomSkinIsActual())
				{
					SetupDefaultSkin();
					return;
				}

				// Only a changed end counts as an update; other changes on the same id are
				// ignored.
				if (feature.End != _currentFeature.End)
				{
					_currentFeature = feature;
					OnUpdateCustomSkin(_currentFeature);
				}
			}
			else
			{
				await TryToApplySkinAsync(feature);
			}
		}

		protected abstract Task<bool> CanApplyCustomSkinAsync();
		protected abstract bool IsCurrentCustomSkinIsActual();
		protected abstract void OnApplyCustomSkin(FeatureModel feature);
		protected abstract void OnUpdateCustomSkin(FeatureModel feature);
		protected abstract void OnApplyDefaultSkin();

		public virtual void Dispose()
		{
			ClearExpiredTimer();
		}

		private void OnExpire(TimeSpan timeSpan)
		{
			SetupDefaultSkin();
		}

		protected void SetupCustomSkin(TResult result)
		{
			SkinAppeared(_currentFeature.Id, result);
		}

		protected void SetupDefaultSkin()
		{
			if (_currentFeature != null)
			{
				OnApplyDefaultSkin();
				ClearExpiredTimer();

				// State is cleared before SkinExpired is raised, so handlers see no current
				// feature and a repeated call does nothing.
				var featureId = _currentFeature.Id;
				_currentFeature = null;
				Config = null;
				SkinExpired(featureId);
			}
		}

		protected void UpdateCustomSkin(TResult result)
		{
			if (_currentFeature != null)
			{
				SetupExpiredTimer(_currentFeature.End);
				SkinUpdated(result);
			}
		}

		private async Task TryToApplySkinAsync(FeatureModel feature)
		{
			// Set before any check, so an expired feature also becomes current without a skin
			// being applied.
			_currentFeature = feature;

			if (_currentFeature != null && !_currentFeature.IsExpired)
			{
				var gameConfigComponent = feature.GetComponent<GameConfigComponent>(ComponentType.GameConfig);

				SetConfigData(gameConfigComponent.Data);

				// A config that deserializes to null leaves the feature current but applies
				// nothing.
				if (Config == null)
					return;

				if (await CanApplyCustomSkinAsync())
				{
					OnApplyCustomSkin(_currentFeature);
					SetupExpiredTimer(_currentFeature.End);
				}
			}
		}

		private void SetConfigData(string configData)
		{
			Config = _gameConfigConverter.Deserialize<TConfig>(configData);
		}

		private void SetupExpiredTimer(DateTime zeroTime)
		{
			ClearExpiredTimer();
			_expiredTimer = new Countdown(_game.FramePulse, 1000f, 1000f);
			_expiredTimer.Stopped += OnExpire;
			_expiredTimer.Start(zeroTime);
		}

		private void ClearExpiredTimer()
		{
			if (_expiredTimer != null)
			{
				_expiredTimer.Stopped -= OnExpire;
				_expiredTimer.Dispose();
			}
		}
	}
}
