/*
 * Handles a joker reward by turning it into a feature id and type, then taking one of two paths.
 * With confirmation on, it shows a confirmation popup and, if the player accepts, opens the gift
 * center inbox. Otherwise it creates a JokerController inside a "Joker" container scope that holds
 * the scope's own feature registrations. Both paths run inside a child of the given view context.
 * CreateParameters and RegisterModules each throw for any type but the album one, so only album
 * jokers get through.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums;
using BB.Features.Albums.Joker.Composition;
using BB.Features.GiftCenter;
using BB.Features.Joker.Controllers;
using BB.Features.Joker.Views;
using BB.Features.Joker.Views.Popups;
using BB.Features.Models.Rewards;
using BB.UI.ShowingBehavior;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Joker
{
	internal class HandleJokerRewardCommand : IHandleJokerRewardCommand
	{
		public HandleJokerRewardCommand(
			IContainer container,
			IShowPopupCommand showPopupCommand,
			ICreateControllerCommand createControllerCommand,
			Func<IOpenGiftCenterCommand> openGiftCenterCommandFactory,
			Func<JokerFeatureInfo, IJokerPathResolver> pathResolverFactory)
		{
			_container = container;
			_showPopupCommand = showPopupCommand;
			_createControllerCommand = createControllerCommand;
			_openGiftCenterCommandFactory = openGiftCenterCommandFactory;
			_pathResolverFactory = pathResolverFactory;
		}

		public async Task ExecuteAsync(ControllerBase controller, RewardModel reward, IViewContext viewContext)
		{
			// A null context falls back to the controller's own view context.
			viewContext = viewContext ?? controller.ViewContext;
			
			// An unsupported reward type throws here, before any popup or scope is created.
			JokerControllerParams controllerParams = CreateParameters(reward);
			var featureInfo = new JokerFeatureInfo(controllerParams.FeatureId, controllerParams.FeatureType);

			// The using block disposes the child context once either branch has finished awaiting.
			using (IViewContext childContext = viewContext.CreateChild())
			{
				if (reward.Options.ShowConfirmation)
				{
					// The resolver is built straight from the feature info because the Joker scope
					// is opened only in the other branch.
					string confirmationPopupPath = _pathResolverFactory(featureInfo).GetConfirmationPopupPath();
					var popupResult = await _showPopupCommand.CreateAndShowPopupAsync<IJokerConfirmationPopup, bool>(
						confirmationPopupPath, childContext, controller.StopToken, null, ShowingBehaviors.DefaultNoTapOutside
					);
					
					// The gift center opens only when the popup completed with true. A false
					// answer or an incomplete popup ends the method without creating a controller.
					if (popupResult.IsCompleted && popupResult.Result)
					{
						await _openGiftCenterCommandFactory().ExecuteAsync(controller, GiftCenterOpeningParameters.Inbox, childContext);
						return;
					}
				}
				else
				{
					// The scope lives only for the controller-creation call and is disposed when
					// that call returns.
					using (IContainer container = _container.OpenScope(JokerScopeName, (ContainerBuilder builder) => RegisterModules(builder, featureInfo)))
					{
						await _createControllerCommand.CreateAndAddControllerAsync<JokerController, JokerControllerParams, Unit>(
							controller, controllerParams, childContext: childContext, container: container
						);
					}
				}
			}
		}

		/// <summary>
		/// Example: an AlbumJoker reward whose Options.AlbumId is 7 yields parameters (reward, 7,
		/// Album).
		/// </summary>
		private static JokerControllerParams CreateParameters(RewardModel reward)
		{
			int id;
			JokerFeatureType type;
			switch (reward.Type)
			{
				case RewardType.AlbumJoker:
					id = reward.Options.AlbumId;
					type = JokerFeatureType.Album;
					break;

				default:
					throw new ArgumentOutOfRangeException(nameof(reward.Type));
			}

			return new JokerControllerParams(reward, id, type);
		}

		/// <summary>
		/// Puts the feature info and a path resolver into the Joker scope, then loads the module
		/// for the feature type. Any type other than Album throws.
		/// </summary>
		private static void RegisterModules(ContainerBuilder builder, JokerFeatureInfo parameters)
		{
			builder.RegisterInstance(parameters);
			builder.Register<IJokerPathResolver, JokerPathResolver>();

			switch (parameters.Type)
			{
				case JokerFeatureType.Album:
					// The plain int id is cast to AlbumId for the album module.
					new JokerAlbumModule((AlbumId) parameters.Id).Load(builder);
					break;
				
				default: 
					throw new ArgumentOutOfRangeException(nameof(parameters.Type));
			}
		}

		private const string JokerScopeName = "Joker";

		private readonly IContainer _container;
		private readonly IShowPopupCommand _showPopupCommand;

		private readonly Func<IOpenGiftCenterCommand> _openGiftCenterCommandFactory;
		private readonly Func<JokerFeatureInfo, IJokerPathResolver> _pathResolverFactory;
		private readonly ICreateControllerCommand _createControllerCommand;
	}
}
