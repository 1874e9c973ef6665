/*
 * Loads the team management config on start, flattens its logo categories into one list of allowed
 * logo IDs, and only then subscribes to four messaging topics. Each incoming message is converted
 * by the data converter and routed to the teams event dispatcher or the communication service. The
 * logo list is captured by the team-event handler and used on every conversion. Subscriptions
 * exist only after a successful config load, and are disposed when the controller stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.ResourceConfig;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Communication.Dtos;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Notifications.Models;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamManagement.Models;
using BB.IxtalorMessaging;
using BB.MonosyneExt;
using Core;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Teams.Common
{
	[UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
	public class TeamsEventsController : ControllerBase
	{
		private readonly IIxtalorMessagingHistoricalMessagesAggregator _messagesAggregator;
		private readonly ITeamsDataConverter                       _dataConverter;
		private readonly ITeamsEventDispatcher                     _teamEventDispatcher;
		private readonly ITeamsCommunicationService                _teamsCommunicationService;
		private readonly GameSession                               _gameSession;
		private readonly IResourceConfigLoader                     _resourceConfigLoader;
		private readonly ITeamManagementPathResolver               _teamManagementPathResolver;

		/// <summary>
		/// Filled in OnStart once the config has loaded; holds one subscription per topic.
		/// </summary>
		private IDisposable[]  _subscriptions;
		/// <summary>
		/// Allowed logo IDs from every category of the loaded config, passed to each team-event
		/// conversion.
		/// </summary>
		private List<string>   _allowedLogoIds;

		public TeamsEventsController(IIxtalorMessagingHistoricalMessagesAggregator messagesAggregator,
		                             ITeamsDataConverter dataConverter,
		                             ITeamsEventDispatcher teamEventDispatcher,
		                             ITeamsCommunicationService teamsCommunicationService,
		                             GameSession gameSession,
		                             IResourceConfigLoader resourceConfigLoader,
		                             ITeamManagementPathResolver teamManagementPathResolver)
		{
			_messagesAggregator = messagesAggregator;
			_dataConverter = dataConverter;
			_teamEventDispatcher = teamEventDispatcher;
			_teamsCommunicationService = teamsCommunicationService;
			_gameSession = gameSession;
			_resourceConfigLoader = resourceConfigLoader;
			_teamManagementPathResolver = teamManagementPathResolver;
		}

		protected override void OnInitialize()
		{ }

		protected override async void OnStart()
		{
			// The load uses StopToken, so stopping the controller cancels it; after the await, a
			// cancelled load or a dead controller returns before any subscription is made.
			var result = await _resourceConfigLoader.GetConfigAsync<TeamManagementConfig>(_teamManagementPathResolver.GetTeamManagementConfigPath(), StopToken);
			if (result.IsCancelled || IsControllerDead)
			{
				return;
			}
			// Flattens across categories in order, e.g. categories [a, b] and [c] give [a, b, c].
			_allowedLogoIds = result.Result.LogoCategories.SelectMany(x => x.LogoIds).ToList();

			_subscriptions = new IDisposable[]
			{
				_messagesAggregator.Subscribe<TeamsEventDto>("clans-service.joinPrivateClan", dto => OnTeamEvent(_dataConverter.ToEventModel(dto, _allowedLogoIds))),
				_messagesAggregator.Subscribe<TeamsSharedGoalNotificationDto>("clan.chests.eligible", dto => OnProcessSharedGoalNotificationEvent(_dataConverter.ToSharedGoalNotificationModel(dto))),
				_messagesAggregator.Subscribe<TeamsNextMilestoneNotificationDto>("clan.chests.user-reached-milestone", dto => OnProcessNextMilestoneNotificationEvent(_dataConverter.ToNextMilestoneNotificationModel(dto))),
				_messagesAggregator.Subscribe<TeamsRewardIsReadyNotificationDto>("bonus.created", OnProcessRewardIsReadyNotificationEvent)
			};
		}

		protected override void OnStop()
		{
			_subscriptions.DisposeAll();
		}

		protected override void OnDispose()
		{}

		/// <summary>
		/// Kicked and Approved events get their own dispatcher calls; every other event type passes
		/// its id and a child view context, created for this event, to ViewEventNotificationAsync.
		/// </summary>
		private void OnTeamEvent(TeamEventModel teamEventModel)
		{
			using (var updatesContext = ViewContext.CreateChild())
			{
				switch (teamEventModel.EventType)
				{
					case PrivateTeamEventType.Kicked:
						_teamEventDispatcher.DispatchKickedEvent(teamEventModel);
						break;
					case PrivateTeamEventType.Approved:
						_teamEventDispatcher.DispatchPrivateTeamRequestApproved(teamEventModel);
						break;
					default:
						_teamsCommunicationService.ViewEventNotificationAsync(teamEventModel.Id, updatesContext, StopToken);
						break;
				}
			}
		}

		/// <summary>
		/// Every shared-goal message raises both signals: the notification first, then the
		/// shared-goal-reached event.
		/// </summary>
		private void OnProcessSharedGoalNotificationEvent(TeamsSharedGoalNotificationModel notificationModel)
		{
			_teamEventDispatcher.DispatchNotificationReceived(notificationModel);
			_teamEventDispatcher.DispatchSharedGoalReached();
		}

		private void OnProcessNextMilestoneNotificationEvent(TeamsNextMilestoneNotificationModel notificationModel)
		{
			// Milestone messages are broadcast with the achiever's id; only the one whose achiever
			// is the current user is dispatched, others are dropped.
			if (_gameSession.UserProfile.UserId == notificationModel.AchieverUserId)
			{
				_teamEventDispatcher.DispatchNotificationReceived(notificationModel);
			}
		}

		private void OnProcessRewardIsReadyNotificationEvent(TeamsRewardIsReadyNotificationDto message)
		{
			// Takes the raw DTO with no conversion; only bonusTypeId 306 dispatches, and any other
			// bonus.created message is ignored.
			if (message.bonusTypeId == 306L)
			{
				_teamEventDispatcher.DispatchRewardIsReadyNotificationReceived();
			}
		}
	}
}
