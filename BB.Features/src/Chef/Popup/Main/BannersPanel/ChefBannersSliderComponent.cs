/*
 * Hosts a horizontal slider of banner slides inside the slide_ph placeholder, with up to ten
 * bullet buttons and an auto-advance timer. AddSlide adds each slide and, from the second slide
 * on, creates the timer once, enables swiping and hooks the scroll events. Start and Stop act only
 * once that timer exists. When the timer elapses the slider advances. A scroll start stops the
 * timer and selects the matching bullet, and a scroll end restarts it unless suspended.
 */
using BB.Assets;
using BB.Features.Chef.Common.Slider;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal class ChefBannersSliderComponent : IChefBannersSliderComponent, IDisposable
    {
        /// <summary>
        /// Bullets beyond this count are not shown; see ConfigureBullets and SelectActiveBullet.
        /// </summary>
        private const int MaxBulletsCount = 10;

        private readonly IControlComponentHolder _bulletsCount;

        private readonly IControlComponentHolder _bulletsActive;

        private readonly ContainerNode _bulletsContainer;
        
        private readonly SliderNode _slider;

        private readonly Game _game;

        private readonly float _switchInterval;

        private GameTimer _timer;

        public ChefBannersSliderComponent(ContainerNode rootNode, int switchInterval, ScreenSettings screenSettings)
        {
            _switchInterval = switchInterval;

            _bulletsCount = rootNode.FindById<IControlComponentHolder>("bullets");

            _bulletsContainer = rootNode.FindById<ContainerNode>("bullets");

            _bulletsActive = rootNode.FindById<IControlComponentHolder>("bullets_activator");

            _game = rootNode.Game;

            var slidePlaceholder = rootNode.FindById<ContainerNode>("slide_ph");
            
            // The slider is sized to the placeholder's bounding rectangle and added as its child.
            _slider = new SliderNode(_game, slidePlaceholder.BoundingRect.Size(), new HorizontalSliderStrategy(), screenSettings.ResolutionHeight);
            
            slidePlaceholder.AddChild(_slider);

            // Each bul_ button is keyed by an index, which its click handler passes as the slide
            // to show.
            foreach (var bullet in _bulletsContainer.FindIndexed<ButtonNode>("bul_"))
            {
                bullet.Value.Clicked += () => OnBulletClicked(bullet.Key);
            }
        }

        public CookStateType CookState { get; set; }

        public IFramePulse FramePulse => _game.FramePulse;

        public void AddSlide(IContentView slide)
        {
            _slider.AddOwnership(slide);
            
            _slider.AddSlide(slide.Content);
            _slider.ArrangeSlides();

            // A single slide never gets a timer, swiping or bullets. The timer and scroll hooks
            // are set up once, while the bullets are reconfigured on every later slide.
            var multipleSlides = _slider.SlidesCount > 1;
            
            if (multipleSlides)
            {
                if (_timer == null)
                {
                    _timer = new GameTimer(_switchInterval, _game.FramePulse);
                    _slider.SwipeEnabled = true;
                    _slider.ScrollStarted += OnScrollStarted;
                    _slider.ScrollEnded += OnScrollEnded;
                }

                ConfigureBullets();
            }
        }

        public virtual void Start()
        {
            // This is a no-op until a second slide has created the timer.
            if (_timer == null)
                return;

            _timer.Start();
            _timer.Elapsed += OnTimerEnd;
        }

        public void Stop()
        {
            if (_timer == null)
                return;

            _timer.Elapsed -= OnTimerEnd;
            _timer.Stop();
        }

        public virtual void UpdateSpecialCookState(CookStateType cookState)
        {
            CookState = cookState;
        }
        
        public void Dispose()
        {
            _slider.ScrollStarted -= OnScrollStarted;
            _slider.ScrollEnded -= OnScrollEnded;
            
            if (_timer == null)
                return;

            _timer.Elapsed -= OnTimerEnd;
            _timer.Stop();
        }

        private void ConfigureBullets()
        {
            // The shown bullet count is capped at ten, e.g. 3 slides give bulletcount_3 and 14
            // slides give bulletcount_10.
            var bulletsCount = _slider.SlidesCount < MaxBulletsCount ? _slider.SlidesCount : MaxBulletsCount;
            _bulletsCount.ToState($"bulletcount_{bulletsCount}");
            
            SelectActiveBullet();
        }
        
        private void OnBulletClicked(int id)
        {
            _slider.NormalizeCurrentIndex();
            _slider.ShowSlide(id);
        }

        private void OnTimerEnd()
        {
            // The timer is stopped before moving on; OnScrollEnded starts it again when a scroll
            // ends without being suspended.
            _timer.Stop();
            _slider.Next();
        }

        private void OnScrollStarted()
        {
            SelectActiveBullet();
            _timer.Stop();
        }
        
        private void OnScrollEnded(bool suspended)
        {
            if(!suspended)
                _timer.Start();
        }
        
        private void SelectActiveBullet()
        {
            // Index 4 selects active_4, while index 10 or more has no bullet and selects
            // active_none.
            var activeId = _slider.CurrentSlideIndex;
            
            // This logic case is needed next feature: when banners count is larger than 10
            bool clone = activeId >= MaxBulletsCount;
            if (clone)
            {
                _bulletsActive.ToState("active_none");
                return;
            }
            
            _bulletsActive.ToState($"active_{activeId}");
        }
    }
}
