/*
 * Rotates an experience widget between its experience face and its star-total face on a looping
 * timer, and keeps the star count it shows current. Start binds the view, writes the session's
 * star total, subscribes to the star and experience events, then starts a timer driven by the
 * view's frame pulse. Stop removes the subscriptions, stops the timer and drops the view. Each
 * timer tick flips _mode and awaits the matching show call. An experience change while stars are
 * showing resets the timer and switches straight back to experience.
 */
using BB.Features.Communication;
using BB.Features.TopPanel.Widgets.Experience.Views;
using BB.Features.User.Inventory.Experience;
using BB.MonosyneExt.Utils;
using Monosyne;

namespace BB.Features.Stars
{
	public class StarsExperienceWidgetAnimator : IStarsExperienceWidgetAnimator
	{
		private enum WidgetMode
		{
			Experience,
			Stars
		}

		private readonly GameSession _session;
		private readonly IStarsProgressEventProducer _starsEventProducer;
		private readonly IExperienceEventProducer _experienceEventProducer;
		private readonly IStarsFeatureSettings _settings;

		private IExperienceWidgetView _view;
		private GameTimer _timer;
		/// <summary>
		/// Starts at Experience, the enum's default value, so the first tick after Start shows
		/// stars.
		/// </summary>
		private WidgetMode _mode;

		public StarsExperienceWidgetAnimator(
			GameSession session,
			IStarsProgressEventProducer starsEventProducer,
			IExperienceEventProducer experienceEventProducer,
			IStarsFeatureSettings settings)
		{
			_session = session;
			_starsEventProducer = starsEventProducer;
			_experienceEventProducer = experienceEventProducer;
			_settings = settings;
		}

		public void Start(IExperienceWidgetView view)
		{
			_view = view;
			// Writes the current total before subscribing, so the view has a value even if no star
			// event ever arrives.
			OnStarsAdded();
			_starsEventProducer.StarsAdded += OnStarsAdded;
			_experienceEventProducer.ExperienceChanged += OnExperienceChanged;

			// The period comes from settings, which fall back to 6000 ms when the config key is
			// absent.
			_timer = new GameTimer(_settings.WidgetRotationRateMs,
				_view.Content.GetFramePulse(),
				GameTimer.TimerMode.Looping
			);
			_timer.Elapsed += OnTimerElapsed;
			_timer.Start();
		}

		public void Stop()
		{
			_starsEventProducer.StarsAdded -= OnStarsAdded;
			_experienceEventProducer.ExperienceChanged -= OnExperienceChanged;

			if (_timer != null)
			{
				_timer.Elapsed -= OnTimerElapsed;
				_timer.Stop();
			}

			_view = null;
		}

		/// <summary>
		/// The mode is flipped before the await, so a tick or experience change that arrives during
		/// an animation already sees the new face.
		/// </summary>
		private async void OnTimerElapsed()
		{
			switch (_mode)
			{
				case WidgetMode.Experience:
					_mode = WidgetMode.Stars;
					await _view.ShowStarsAsync();
					break;

				case WidgetMode.Stars:
					_mode = WidgetMode.Experience;
					await _view.ShowExperienceAsync();
					break;
			}
		}

		private void OnStarsAdded(int cityId, long amount)
		{
			OnStarsAdded();
		}

		private void OnStarsAdded()
		{
			_view.Stars = _session.GameInfo.TotalStars;
		}

		/// <summary>
		/// Experience only needs to be revealed when stars are showing. Resetting the timer gives
		/// the experience face a full interval before the next rotation.
		/// </summary>
		private void OnExperienceChanged(long current, long previous)
		{
			if (_mode != WidgetMode.Stars)
			{
				return;
			}

			_timer.Reset();
			OnTimerElapsed();
		}
	}
}
