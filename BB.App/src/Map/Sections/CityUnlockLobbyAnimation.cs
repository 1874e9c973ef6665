/*
 * Plays the lobby sequence that carries a key from one city's achievements label to the lock of a
 * newly unlocked city. It first resolves both cities' map sections and wraps them in
 * CityViewFacade objects. It then swaps labels on the unlocked city, picks a left or right
 * direction from the two cities' horizontal positions, and flies the key along a curve while
 * scrolling the map. Finally it opens the lock and puts the achievements label back. The key view
 * is created in the constructor, added to the map container during AnimateAsync, and detached and
 * disposed in Dispose.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Assets;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Utils;
using Monosyne.Utils.Tween;
using XLog;

namespace BB.App.Map.Sections
{
    public class CityUnlockLobbyAnimation : IMapAnimation<CityUnlockLobbyAnimation.Parameters>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CityUnlockLobbyAnimation));

        public class Parameters
        {
            public readonly int                 CityId;
            public readonly int                 UnlockedCityId;
            /// <summary>
            /// Passed to every awaited step of the sequence.
            /// </summary>
            public readonly CancellationToken   StopToken;

            public Parameters(int cityId, int unlockedCityId, CancellationToken stopToken)
            {
                CityId       = cityId;
                UnlockedCityId = unlockedCityId;
                StopToken    = stopToken;
            }
        }

        private readonly Parameters                 _parameters;
        private readonly IMapSectionsManager        _mapSectionsManager;
        private readonly IMapContentFactory    _contentFactory;
        private readonly IKeyView                   _keyView;
        

        public CityUnlockLobbyAnimation(Parameters parameters, IMapSectionsManager mapSectionsManager, 
                                        IMapContentFactory contentFactory, IUiFactory uiFactory)
        {
            _parameters         = parameters;
            _mapSectionsManager = mapSectionsManager;
            _contentFactory     = contentFactory;

            // Created once per animation instance. The same view is shown, moved and hidden during
            // AnimateAsync and released in Dispose.
            _keyView =  uiFactory.Create<IKeyView>(true);
        }


        public async Task AnimateAsync(IMapView mapView)
        {
            var mapSectionView = null as IMapSectionView;

            // If the source city's section is missing, the method returns before anything is
            // attached or added to the map, so Dispose finds the key view without a parent.
            if ( !_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.CityId, out mapSectionView) )
            {
                Log.Warn("Failed to animate, first map section is not available");
                return;
            }
            var targetCityFacade = new CityViewFacade(mapSectionView, _parameters.CityId);

            // Reuses the same out variable. The first section has already been captured in
            // targetCityFacade, so overwriting it here is harmless.
            if ( !_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.UnlockedCityId, out mapSectionView) )
            {
                Log.Warn("Failed to animate, second map section is not available");
                return;
            }
            var unlockCityViewFacade = new CityViewFacade(mapSectionView, _parameters.UnlockedCityId);
            
            // Old view
            var achievementsLabel = targetCityFacade.GetLabelForCity<IAchievementsWithStarsView>();
            
            // New views and animations
            var lockLabel = unlockCityViewFacade.GetLabelForCity<ILockView>();
            // The lock label is taken from the content factory only when the city has none. Either
            // way it is stripped and returned to the factory after the unlock animation.
            if ( lockLabel == null )
            {
                lockLabel = _contentFactory.TakeLockLabel();
                unlockCityViewFacade.AttachLabel(lockLabel);
            }

            var unlockAchievementsLabel = unlockCityViewFacade.GetLabelForCity<IAchievementsWithStarsView>();            
            // An existing achievements label is detached so the lock can take its place, and it is
            // reattached at the end. Without one, a fresh label is taken from the factory.
            if ( unlockAchievementsLabel != null ) { unlockCityViewFacade.StripLabel(unlockAchievementsLabel); }
            else { unlockAchievementsLabel = _contentFactory.TakeAchievementsWithStarsLabel(); }

            // Despite its name, this variable holds the midpoint of the CityId city, which is the
            // key's source, in map content space. Its Y is the first scroll target.
            var unlockedCityPosition = targetCityFacade.GetCityRelativePosition(mapView.SectionsContentContainer);
            // The key moves left to right when the source city is further left than the unlocked
            // city. For example, source X 100 and target X 300 give LeftToRight, and equal X
            // values give RightToLeft.
            var direction = unlockedCityPosition.X < unlockCityViewFacade.GetCityRelativePosition(mapView.SectionsContentContainer).X
                            ? AnimationDirection.LeftToRight
                            : AnimationDirection.RightToLeft;
            var keyPlaceholder = lockLabel.GetKeyPlaceholder(direction);

            // The key rotation's duration also drives the curve movement and the second scroll, so
            // all four parallel animations below share one length.
            float duration = _keyView.GetKeyRotationAnimationDuration(direction);

            var keyAnimationStartPointInMapSpace = achievementsLabel.Content.CalculateRelativePosition(mapView.SectionsContentContainer);

            _keyView.Content.TransformModel.Position  = keyAnimationStartPointInMapSpace;

            mapView.SectionsContentContainer.AddChild(_keyView);
            // This is computed after AddChild, so the key's own order is included. Max+1 still
            // places the key above every sibling, including the label it flies to.
            int maxDrawOrder      = mapView.SectionsContentContainer.Children.Max(c => c.DrawOrder);
            _keyView.Content.DrawOrder = maxDrawOrder + 1;

            var keyPlaceholderPosition = keyPlaceholder.CalculateRelativePosition(mapView.SectionsContentContainer);
            
            // The middle control point shares the start's X and the target's Y. The curve
            // therefore leaves the start vertically and arrives at the placeholder horizontally.
            // For example, start (100,500) and target (400,200) give control point (100,200).
            Vector2D controlPoint0 = keyAnimationStartPointInMapSpace;
            Vector2D controlPoint1 = new Vector2D(keyAnimationStartPointInMapSpace.X, keyPlaceholderPosition.Y);
            Vector2D controlPoint2 = keyPlaceholderPosition;
            var keyMovementAction = new BB.MonosyneExt.Actions.QuadraticBezierMoveAction(_keyView.Content,
                                                                                         duration,
                                                                                         controlPoint0,
                                                                                         controlPoint1,
                                                                                         controlPoint2).WithTimeFunction(TweenersBulder.Quint.BuildEaseInOnUnitInterval(0.5f));
            // The source label's key is hidden here because the separate key view now stands in
            // its place.
            achievementsLabel.UnlockKeyVisible = false;
            var stopToken = _parameters.StopToken;
            await mapView.ScrollToPositionAsync(unlockedCityPosition.Y, stopToken);
            
            await _keyView.ShowKeyAppearanceAnimationAsync(direction, stopToken);

            // These four tasks run together and all finish before the lock opens. The curve
            // movement is ticked by the lock label's frame pulse.
            await Task.WhenAll(_keyView.ShowKeyRotationAnimationAsync(direction, stopToken),
                               keyMovementAction.StartActionAsync(lockLabel.Content.GetFramePulse(), stopToken),
                               lockLabel.ShowAppearanceAnimationAsync(direction, stopToken),
                               mapView.ScrollToPositionAsync(keyPlaceholderPosition.Y, duration, stopToken));
            
            _keyView.HideKeyAnimation();
            
            // The lock opens only after the key has reached its placeholder. The label is then
            // detached and handed back to the factory, which must happen before the achievements
            // label is reattached to the same city.
            await lockLabel.ShowUnlockAnimationAsync(direction, stopToken);
            unlockCityViewFacade.StripLabel(lockLabel);
            _contentFactory.ReturnLabel(lockLabel);

            unlockCityViewFacade.AttachLabel(unlockAchievementsLabel);
            // Refreshes the achievements data for the unlocked city after the label is reattached,
            // so the update reaches the label now attached.
            _mapSectionsManager.UpdateCityAchievements(_parameters.UnlockedCityId);
            
            // Hidden before UnlockCity changes the city's lock state, so the label's appearance
            // animation is what reveals it.
            unlockAchievementsLabel.Hide();

            // Here for animation purposes to show locks changes.
            unlockCityViewFacade.UnlockCity();

            await unlockAchievementsLabel.ShowAppearanceAnimationAsync(stopToken);
            
        }

        public void Dispose()
        {
            // Removal is conditional because an early return in AnimateAsync leaves the key view
            // unattached.
            if ( _keyView.HasParent() ) { _keyView.RemoveFromParent(); }
            _keyView.Dispose();
        }
    }
}
