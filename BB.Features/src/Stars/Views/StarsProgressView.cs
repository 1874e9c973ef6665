/*
 * Lays out a horizontal progress bar. Progress element views are appended to one placeholder and
 * milestone views to another, and the root bounds grow with the width of each added element.
 * Public methods take 1-based progress and milestone numbers, and each subtracts 1 to index its
 * list. The Progress setter marks which elements are completed. The Show* methods play particle
 * and element effects above the other elements by raising their draw order. SetInWorldPosition
 * drops the stars area on the left and shifts both placeholders over by its width. OnDispose
 * removes the child views it added and disposes their content.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Collections.Generic;
using BB.MonosyneExt;

using static BB.MonosyneExt.Utils.Tweens;

namespace BB.Features.Stars.Views
{
    [SceneResource("builtin/features/star_progress_indicator", "scene.object")]
    public partial class StarsProgressView : UiControl, IStarsProgressView
    {
        /// <summary>
        /// Kept in bar order; index i holds the element for progress i + 1.
        /// </summary>
        private readonly List<IStarsProgressElementView> _progressElements;
        private readonly List<IStarMilestoneView> _milestones;
        /// <summary>
        /// Built once and reused: every milestone particle run sets a new initial value, delta and
        /// duration on it before Build.
        /// </summary>
        private readonly AnimationBuilder<float> _emmiterAnimationBuilder;

        private readonly int _boundingHeight;
        private readonly int _starsWidth;

        public StarsProgressView(ContainerNode rootNode, Monosyne.Content.IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _progressElements = new List<IStarsProgressElementView>();
            _milestones = new List<IStarMilestoneView>();

            // At 1, the division of time by particleDuration leaves the time unchanged.
            var particleDuration = 1f;
            _emmiterAnimationBuilder = new AnimationBuilder<float>()
                .FramePulse(_particles_anim_move.FramePulse)
                .Easing((time, initial, delta) => Tweens.Linear(time/particleDuration, initial , delta));

            // Reads layout sizes from nodes already resolved by InitializeComponents; the bar
            // height stays fixed while elements are added.
            _starsWidth = _stars_states.BoundingRect.Width;
            _boundingHeight = _bar_elements_placeholder.BoundingRect.Height;

            // The root starts as wide as the stars area only, and AddProgressElement widens it by
            // each element's width.
            _rootNode.BoundingRect = new Rectangle(new Size(_starsWidth, _boundingHeight));
            _progress_indicator.BoundingRect = _rootNode.BoundingRect;
        }

        public int ProgressBarWidth => _bar_elements_placeholder.BoundingRect.Width;

        /// <summary>
        /// Marks the first `value` elements completed and the rest not. Draw order falls from left
        /// to right, so the left elements are drawn on top. With 4 elements and value 2, elements 0
        /// and 1 are completed with orders 3 and 2, and elements 2 and 3 are not, with orders 1 and
        /// 0. A value above the element count throws an index error in the first loop, and a
        /// negative value throws in the second.
        /// </summary>
        public int Progress
        {
            set
            {
                for(int i = 0; i < value; i++)
                {
                    var element = _progressElements[i];
                    element.Completed = true;
                    element.Content.DrawOrder = _progressElements.Count - 1 - i;
                }

                for(int i = value; i < _progressElements.Count; i++)
                {
                    var element = _progressElements[i];
                    element.Completed = false;
                    element.Content.DrawOrder = _progressElements.Count - 1 - i;
                }
            }
        }

        /// <summary>
        /// The element goes into both the list and the scene, and the root width grows by
        /// elementView.Width while its height stays at the bar height.
        /// </summary>
        public void AddProgressElement(IStarsProgressElementView elementView)
        {
            _progressElements.Add(elementView);
            _bar_elements_placeholder.AddChild(elementView);

            _rootNode.BoundingRect = new Rectangle(new Size(_rootNode.BoundingRect.Width + elementView.Width, _boundingHeight));
        }

        /// <summary>
        /// Milestones do not change the root bounds.
        /// </summary>
        public void AddMilestone(IStarMilestoneView milestoneView)
        {
            _milestones.Add(milestoneView);
            _stars_elements_placeholder.AddChild(milestoneView);
        }

        /// <summary>
        /// Hides the stars area and shifts both placeholders left by its width, then shrinks the
        /// bounds to match and moves the origin to the new midpoint. Each call shifts and shrinks
        /// again, so calling it twice moves the content by twice the width.
        /// </summary>
        public void SetInWorldPosition()
        {
            Stars_states_Default();
            _stars_states.Hidden = true;

            _bar_elements_placeholder.TransformModel.PositionX -= _starsWidth;
            _stars_elements_placeholder.TransformModel.PositionX -= _starsWidth;

            _rootNode.BoundingRect = new Rectangle(new Size(_rootNode.BoundingRect.Width - _starsWidth, _boundingHeight));
            _rootNode.TransformModel.Origin = _rootNode.BoundingRect.GetMidpoint();
        }

        /// <summary>
        /// async void, so the caller cannot await the animation or catch errors from it. Order
        /// Count puts the element above all others, whose orders run 0 to Count-1. The saved order
        /// is restored only after the animation completes.
        /// </summary>
        public async void ShowProgressElementAnimation(int progress)
        {
            var progressElement = _progressElements[progress - 1];
            var drawOrder = progressElement.Content.DrawOrder;
            progressElement.Content.DrawOrder = _progressElements.Count;
            await progressElement.ShowAnimationAsync();
            progressElement.Content.DrawOrder = drawOrder;
        }

        /// <summary>
        /// Order Count + 1 draws the particles above every element, including one raised by
        /// ShowProgressElementAnimation. PositionX is set to the element's X plus half its width,
        /// which centres the particles on that element.
        /// </summary>
        public void ShowProgressElementParticlesAnimation(int progress)
        {
            _particles_anim.DrawOrder = _progressElements.Count + 1;
            var progressElement = _progressElements[progress - 1];
            _particles_anim.TransformModel.PositionX = progressElement.Content.TransformModel.PositionX + progressElement.Width/2f;
            Particles_anim_Anim();
        }

        /// <summary>
        /// Moves the emitter from the element's right edge to the milestone's X, taking 0.075 per
        /// element width travelled. For example, a delta of 300 with width 100 gives 0.225 for the
        /// emitter duration and 225 for the tween. A milestone left of that edge gives a negative
        /// delta and a negative duration. Each call builds a new animation and attaches a new
        /// Updated handler to it.
        /// </summary>
        public void ShowMilestoneParticlesAnimation(int progress, int milestone)
        {
            var progressElement = _progressElements[progress - 1];
            var milestoneView = _milestones[milestone - 1];
            _particles_anim_move.DrawOrder = _progressElements.Count + 2;

            var transform = progressElement.Content.TransformModel;
            var initialPosition = new Vector2D(transform.PositionX + progressElement.Width, transform.PositionY);
            var delta = milestoneView.Content.TransformModel.PositionX - initialPosition.X;
            var duration = (delta/progressElement.Width) * 0.075f;
            _emmiter_move.RootLayer.EmitterEnvironment.Duration = duration;


            var animation = _emmiterAnimationBuilder
                .Initial(initialPosition.X)
                .Delta(delta)
                .Duration(duration*1000f)
                .Build();
            animation.Updated += (value) => 
            {
                _particles_anim_move.TransformModel.PositionX = value;
            };
            // Resets the state before sending "anim", so a repeat call restarts the effect instead
            // of sending "anim" to a node that is already in that state.
            Particles_anim_move_Default();            
            Particles_anim_move_Anim();
            animation.Start();
        }

        /// <summary>
        /// Returns the element's own AnimtaionDuration; progress is 1-based.
        /// </summary>
        public float GetProgressElementAnimationDuration(int progress)
        {
            return _progressElements[progress - 1].AnimtaionDuration;
        }

        /// <summary>
        /// Milestone numbers are 1-based, so milestone 1 returns the first milestone added.
        /// </summary>
        public IStarMilestoneView GetMilestone(int milestone)
        {
            return _milestones[milestone - 1];
        }

        /// <summary>
        /// Removes only the views added through AddProgressElement and AddMilestone, disposes their
        /// content, and runs the base disposal last.
        /// </summary>
        protected override void OnDispose()
        {
            foreach (var progressElement in _progressElements)
                _bar_elements_placeholder.RemoveChild(progressElement, ComponentRemoveMode.DisposeContent);

            foreach (var starMilestone in _milestones)
                _stars_elements_placeholder.RemoveChild(starMilestone, ComponentRemoveMode.DisposeContent);

            base.OnDispose();
        }
    }
}
