/*
 * Plays a lobby animation that flies a key from one city's achievements label to the lock label of
 * the city being unlocked, then replaces that lock with the unlocked city's achievements label.
 * AnimateAsync finds both section views and prepares the labels. It places the key view in the
 * shared sections container and returns a flow of steps that all observe the caller's stop token.
 * The key view is created in the constructor and is only detached and disposed in Dispose.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.App.Map.Assets;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Ioc;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using XLog;
using static BB.Features.Views.AnimationDirection;

namespace BB.App.Map.Sections
{
	public class CollectionItemsProgressionCityUnlockLobbyAnimation : IMapAnimation<CollectionItemsProgressionCityUnlockLobbyAnimation.Parameters>
	{
		public class Parameters
		{
			public readonly int CityId;
			public readonly int UnlockedCityId;
			public readonly System.Threading.CancellationToken StopToken;

			public Parameters(int cityId, int unlockedCityId, System.Threading.CancellationToken stopToken)
			{
				CityId = cityId;
				UnlockedCityId = unlockedCityId;
				StopToken = stopToken;
			}
		}

		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CollectionItemsProgressionCityUnlockLobbyAnimation));

		private readonly Parameters _parameters;
		private readonly IMapSectionsManager _mapSectionsManager;
		private readonly IMapContentFactory _contentFactory;

		private readonly IKeyView _keyView;

		public CollectionItemsProgressionCityUnlockLobbyAnimation(Parameters parameters,
																  IMapSectionsManager mapSectionsManager,
																  IMapContentFactory contentFactory,
																  IUiFactory uiFactory)
		{
			_parameters = parameters;
			_mapSectionsManager = mapSectionsManager;
			_contentFactory = contentFactory;
			_keyView = uiFactory.Create<IKeyView>(true);
		}

		public Task AnimateAsync(IMapView mapView)
		{
			// If either section is missing, the method logs a warning and returns a completed
			// task, so callers see no error and nothing has been added to the scene yet.
			if (!_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.CityId, out var sectionView))
			{
				Log.Warn("Failed to animate, first map section is not available");
				return Task.CompletedTask;
			}

			if (!_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.UnlockedCityId, out var unlockedSectionView))
			{
				Log.Warn("Failed to animate, second map section is not available");
				return Task.CompletedTask;
			}

			var cityViewFacade = new CityViewFacade(sectionView, _parameters.CityId);
			var unlockCityViewFacade = new CityViewFacade(unlockedSectionView, _parameters.UnlockedCityId);

			var achievementsLabel = cityViewFacade.GetLabelForCity<ICollectionItemsProgressionAchievementsView>();

			var lockLabel = unlockCityViewFacade.GetLabelForCity<ILockView>();
			// A lock label is borrowed from the content factory when the target city has none. The
			// flow later strips it and returns it to the factory either way.
			if (lockLabel == null)
			{
				lockLabel = _contentFactory.TakeLockLabel();
				unlockCityViewFacade.AttachLabel(lockLabel);
			}

			var unlockAchievementsLabel = unlockCityViewFacade.GetLabelForCity<ICollectionItemsProgressionAchievementsView>();

			// An existing achievements label is detached now so it is not shown with the lock. It
			// is reattached only after the unlock.
			if (unlockAchievementsLabel != null)
			{
				unlockCityViewFacade.StripLabel(unlockAchievementsLabel);
			}
			else
			{
				unlockAchievementsLabel = _contentFactory.TakeCollectionItemsProgressionAchievementsLabel();
			}

			var startCityPosition = cityViewFacade.GetCityRelativePosition(mapView.SectionsContentContainer);
			var unlockorFinishCityPosition = unlockCityViewFacade.GetCityRelativePosition(mapView.SectionsContentContainer);

			// The key flies toward the target city: a start X of 100 and a target X of 400 give
			// Right, while equal X values give Left.
			var labelAnimationDirection = startCityPosition.X < unlockorFinishCityPosition.X ? Right : Left;

			var lockLabelKeyPlaceholder = lockLabel.GetKeyPlaceholder(labelAnimationDirection);
			var keyRotationDuration = _keyView.GetKeyRotationAnimationDuration(labelAnimationDirection);

			var keyStartPosition = achievementsLabel.StartKeyAnimationPoint.CalculateRelativePosition(mapView.SectionsContentContainer);
			_keyView.Content.TransformModel.Position = keyStartPosition;
			mapView.SectionsContentContainer.AddChild(_keyView);

			// Max runs after the key view is added, so the sequence is not empty and the key is
			// drawn above every other child.
			var maxDrawOrder = mapView.SectionsContentContainer.Children.Max(c => c.DrawOrder);
			_keyView.Content.DrawOrder = maxDrawOrder + 1;

			var keyPlaceholderPosition = lockLabelKeyPlaceholder.CalculateRelativePosition(mapView.SectionsContentContainer);

			// Taking the start X and the target Y bends the path. The curve leaves the start
			// moving only along Y and arrives moving only along X. For example, a start of (100,
			// 500) and a placeholder at (300, 200) give a control point of (100, 200).
			var controlPoint = new Vector2D(keyStartPosition.X, keyPlaceholderPosition.Y);

			var keyMovementAction = new QuadraticBezierMoveAction(_keyView.Content,
																  keyRotationDuration,
																  keyStartPosition,
																  controlPoint,
																  keyPlaceholderPosition)
				.WithTimeFunction(TweenersBulder.Quint.BuildEaseInOnUnitInterval());

			var token = _parameters.StopToken;

			// The key movement and the second scroll both use keyRotationDuration, so the key
			// reaches the lock as the rotation and scroll end. The achievements label is attached,
			// refreshed and hidden before UnlockCity, so its final appearance animation starts
			// from hidden.
			return new Flow(token, "Show unlock city animation")
				.WithTask(() => mapView.ScrollToPositionAsync(startCityPosition.Y, token))
				.WithTask(() => _keyView.ShowKeyAppearanceAnimationAsync(labelAnimationDirection, token))
				.WithTasks(() => new[]
						   {
							   _keyView.ShowKeyRotationAnimationAsync(labelAnimationDirection, token),
							   ActionUtils.StartActionAsync(keyMovementAction, NodeUtils.GetFramePulse(lockLabel.Content), token),
							   lockLabel.ShowAppearanceAnimationAsync(labelAnimationDirection, token),
							   mapView.ScrollToPositionAsync(keyPlaceholderPosition.Y, keyRotationDuration, token)
						   })

				.WithVoid(() => { _keyView.HideKeyAnimation(); })
				.WithTask(() => lockLabel.ShowUnlockAnimationAsync(labelAnimationDirection, token))
				.WithVoid(() =>
						  {
							  unlockCityViewFacade.StripLabel(lockLabel);
							  _contentFactory.ReturnLabel(lockLabel);
						  })
				.WithVoid(() =>
						  {
							  unlockCityViewFacade.AttachLabel(unlockAchievementsLabel);
							  _mapSectionsManager.UpdateCityAchievements(_parameters.UnlockedCityId);
							  unlockAchievementsLabel.Hide();
						  })
				.WithVoid(() => { unlockCityViewFacade.UnlockCity(); })
				.WithTask(() => unlockAchievementsLabel.ShowAppearanceAnimationAsync(token))
				.Run();
		}

		public void Dispose()
		{
			// The key view gains a parent only when AnimateAsync gets past both lookups, so it is
			// detached only if one exists.
			if (_keyView.HasParent())
			{
				_keyView.RemoveFromParent();
			}

			_keyView.Dispose();
		}
	}
}
