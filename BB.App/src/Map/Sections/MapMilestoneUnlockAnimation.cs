/*
 * Animates a map milestone unlock: a particle travels from a city's content to the milestone view
 * while the map scrolls along, the milestone plays its unlock, and the map scrolls back.
 * AnimateAsync needs the city's section, the milestone's section and the milestone view, and it
 * stops with a warning if any is missing. The particle sits in a reference node drawn above the
 * sections, and Dispose detaches and disposes both.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.App.Map.Views;
using BB.Assets;
using BB.Features.MapMilestones;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using XLog;

namespace BB.App.Map.Sections
{
	public class MapMilestoneUnlockAnimation : IMapAnimation<MapMilestoneUnlockAnimation.Parameters>
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(MapMilestoneUnlockAnimation));

		public class Parameters
		{
			public readonly int MilestoneId;
			public readonly int CityId;
			public readonly System.Threading.CancellationToken StopToken;

			public Parameters(int milestoneId, int cityId, System.Threading.CancellationToken stopToken)
			{
				MilestoneId = milestoneId;
				CityId = cityId;
				StopToken = stopToken;
			}
		}

		private readonly Parameters _parameters;
		private readonly IMapSectionsManager _mapSectionsManager;
		private readonly IMapMilestonesDataFacade _dataFacade;

		private readonly IMapMilestoneParticleView _particle;

		private ReferenceModelNode _referenceModelNode;

		public MapMilestoneUnlockAnimation(Parameters parameters,
										   IUiFactory uiFactory,
										   IMapSectionsManager mapSectionsManager,
										   IMapMilestonesDataFacade dataFacade)
		{
			_parameters = parameters;
			_mapSectionsManager = mapSectionsManager;
			_dataFacade = dataFacade;

			_particle = uiFactory.Create<IMapMilestoneParticleView>(true);
		}

		public async Task AnimateAsync(IMapView mapView)
		{
			var cityId = _parameters.CityId;

			if (!_mapSectionsManager.TryGetMapSectionViewByCityId(cityId, out var citySection))
			{
				Log.Warn("Failed to animate, city map section is not available");
				return;
			}

			var milestoneId = _parameters.MilestoneId;

			if (!_mapSectionsManager.TryGetMapSectionViewByMilestoneId(milestoneId, out var milestoneSection))
			{
				Log.Warn("Failed to animate, milestone map section is not available");
				return;
			}

			if (!milestoneSection.TryGetMilestoneView(milestoneId, out var milestoneView))
			{
				Log.Warn("Failed to animate, milestone view is not available");
				return;
			}

			var cityContainerPosition = citySection.GetCityContent(cityId);
			// The source is the city container's position offset by the midpoint of its bounding
			// rect.
			var particleSourcePosition = cityContainerPosition.CalculateRelativePosition(mapView.SectionsContentContainer) + cityContainerPosition.CalculateBoundingRect().GetMidpoint();
			var particleDestinationPosition = milestoneView.ParticleDestination.CalculateRelativePosition(mapView.SectionsContentContainer);

			_particle.Position = particleSourcePosition;

			_referenceModelNode = new ReferenceModelNode(mapView.Content.Game);
			_referenceModelNode.DrawOrder = mapView.SectionsContentContainer.Children.Max(c => c.DrawOrder) + 1;

			_referenceModelNode.AddChild(_particle);
			mapView.SectionsContentContainer.AddChild(_referenceModelNode);

			var particleMoveAction = new MoveFromToPositionAction(_particle.Content, particleSourcePosition, particleDestinationPosition)
				.WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
				.WithTimeFunction(Tweeners.Linear.LinearOnUnitIntervalDelegate)
				.WithDuration(_particle.ShineDurationInMilliseconds);

			var frame = NodeUtils.GetFramePulse(_particle.Content);

			// The offset is saved before scrolling so the map can return to it at the end.
			var offset = mapView.CurrentOffset;
			var stopToken = _parameters.StopToken;

			// All three tasks use ShineDurationInMilliseconds, so the particle arrives as the
			// scroll ends.
			await Task.WhenAll(_particle.ShineAsync(stopToken),
							   ActionUtils.StartActionAsync(particleMoveAction, frame, stopToken),
							   mapView.ScrollToPositionAsync(particleDestinationPosition.Y, _particle.ShineDurationInMilliseconds, stopToken));

			// Without a milestone facade the unlock animation is skipped, but the map still
			// scrolls back.
			if (_dataFacade.TryGetMilestoneFacade(milestoneId, out var milestoneFacade))
			{
				await milestoneView.ShowUnlockAsync(milestoneFacade.MilestoneData.ObjectiveType, stopToken);
			}

			await mapView.ScrollToOffsetAsync(offset, stopToken);
		}

		public void Dispose()
		{
			if (_particle.HasParent())
			{
				_particle.RemoveFromParent();
			}

			_particle.Dispose();

			// The reference node stays null when AnimateAsync returned early or never ran.
			if (_referenceModelNode != null)
			{
				if (_referenceModelNode.HasParent())
				{
					_referenceModelNode.RemoveFromParent();
				}
				
				_referenceModelNode.Dispose();
			}
		}
	}
}
