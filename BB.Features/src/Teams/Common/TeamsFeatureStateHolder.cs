/*
 * Tracks the user's level against the teams unlock level and raises Unlocked when a level change
 * crosses it while the feature is active. The level-change subscription is made only if the user
 * is locked at construction. UnlockAsync and SetUnlocked do nothing, and Unlocking is never raised
 * here.
 */
using BB.Features.Communication;
using BB.Features.User.Inventory.Experience;
using BB.Features.User.Models;
using BB.MonosyneExt;
using JetBrains.Annotations;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.Common
{
	public sealed class TeamsFeatureStateHolder : ITeamsFeatureStateHolder
	{
		public event Action Unlocking = () => { };
		public event Action Unlocked  = () => { };

		[NotNull]
		private readonly ITeamsSettings             _teamsSettings;
		[NotNull]
		private readonly IExperienceEventProducer _experienceEventProducer;

		/// <summary>
		/// Seeded from the session at construction, then updated on every level change.
		/// </summary>
		private long _currentLevel;

		public TeamsFeatureStateHolder([NotNull] ITeamsSettings teamsSettings,
		                               [NotNull] GameSession gameSession,
		                               [NotNull] IExperienceEventProducer experienceEventProducer)
		{
			_teamsSettings = teamsSettings;
			_experienceEventProducer = experienceEventProducer;
			_currentLevel = gameSession.UserInventory.LevelInfo.Level;

			// Users already past the unlock level never subscribe; Dispose removing a handler that
			// was never added is a no-op for C# events.
			if (IsLocked)
			{
				_experienceEventProducer.LevelChanged += OnLevelChanged;
			}
		}

		public bool IsLocked => _currentLevel < _teamsSettings.UnlockLevel;

		public Task UnlockAsync(CancellationToken token) => Task.CompletedTask;

		public void SetUnlocked()
		{ }

		public void Dispose() => _experienceEventProducer.LevelChanged -= OnLevelChanged;

		private void OnLevelChanged(LevelInfoModel model)
		{
			// IsLocked still uses the previous level here, e.g. unlock level 35: a change from 34
			// to 35 raises Unlocked, while a later change from 35 to 36 does not.
			if (_teamsSettings.IsFeatureActive && IsLocked && model.Level >= _teamsSettings.UnlockLevel)
			{
				Unlocked.Invoke();
			}

			// Updated after the check, so the check above compares the old level with the new one.
			_currentLevel = model.Level;
		}
	}
}
