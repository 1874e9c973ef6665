/*
 * Plays the teams background sound. On start it downloads the sound bundle, creates the sounds
 * view, adds it to the canvas and registers it with the music coordinator. It then follows
 * background sound state events to pause or resume the view. A failed download, a dead controller
 * or a failed view creation leaves nothing set up, and stop tears down only a setup that exists.
 */
using XLog;
using Core;
using BB.Controllers;
using BB.Assets;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Views;
using BB.Features.Infra.Coordinators;
using Monosyne.Components;

namespace BB.Features.Teams.Common.Controllers
{
	internal class TeamsSoundController : ControllerBase
	{
		private static readonly Logger Log = LogManager.Default.GetLogger($"{nameof(TeamsSoundController)}");

		private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
		private readonly ITeamsEventProducer _eventProducer;
		private readonly ITeamsPathResolver _pathResolver;
		private readonly ITeamsViewFactory _viewFactory;
		private readonly IMusicCoordinator _musicCoordinator;
		private IMusicPlaybackRegistration _soundPlaybackSubscription;
		private ITeamSoundsView _soundsView;

		public TeamsSoundController(IDownloadRemoteResourceCommand downloadRemoteResourceCommand
			, ITeamsEventProducer eventProducer
			, ITeamsPathResolver pathResolver
			, ITeamsViewFactory viewFactory
			, IMusicCoordinator musicCoordinator)
		{
			_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
			_eventProducer = eventProducer;
			_pathResolver = pathResolver;
			_viewFactory = viewFactory;
			_musicCoordinator = musicCoordinator;
		}

		public override bool HasFastInitialization => true;

		protected override void OnInitialize()
		{

		}

		protected override async void OnStart()
		{
			var soundBundlePath = ResourceMetadataUtils.GetContentNodeKey(_pathResolver.ResolveTeamSoundsPath());

			if (!await _downloadRemoteResourceCommand.DownloadAsync(soundBundlePath, DownloadSettings.Default, StopToken))
			{
				Log.Error("Sound bundle was not downloaded");
				return;
			}

			// Re-checked after the download because the controller may have stopped while waiting.
			if (IsControllerDead)
			{
				return;
			}

			var result = await _viewFactory.CreateTeamSoundsViewAsync(StopToken);

			// All setup happens together here, so a non-null _soundsView in OnStop means the
			// registration and the handler exist too.
			if (result.IsCompleted && IsControllerAlive)
			{
				_soundsView = result.Result;
				Canvas.AddChild(_soundsView);

				_soundPlaybackSubscription = _musicCoordinator.RegisterPlayback(_soundsView);

				_eventProducer.BackgroundSoundStateChanged += OnBackgroundSoundStateChanged;
			}
		}

		protected override void OnStop()
		{
			// Unsubscribes before disposing, so no pause or resume reaches a removed view.
			if (_soundsView != null)
			{
				_eventProducer.BackgroundSoundStateChanged -= OnBackgroundSoundStateChanged;
				_soundPlaybackSubscription.Dispose();
				Canvas.RemoveChild(_soundsView, ComponentRemoveMode.Dispose);
			}
		}

		/// <summary>
		/// True resumes and false pauses the view's playback.
		/// </summary>
		private void OnBackgroundSoundStateChanged(bool play)
		{
			if (play)
			{
				((IMusicPlayback)_soundsView)?.Resume();
			}
			else
			{
				((IMusicPlayback)_soundsView)?.Pause();
			}
		}

		protected override void OnDispose()
		{
		}
	}
}
