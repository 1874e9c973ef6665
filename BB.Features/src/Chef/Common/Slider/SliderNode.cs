/*
 * A widget that shows a looping row of slides and scrolls between them with an eased animation or
 * with swipes. Position is tracked as a float on an unbounded index line, and GetSlideIndex wraps
 * any integer into the slide list, so moving next from the last slide shows the first. ScrollTo
 * animates _currentPosition toward the target. OnScrollChanged stores each animated value, and
 * ArrangeSlides shows the one or two slides that straddle it, placed by the strategy. Touches feed
 * a SwipeGesture whose swipes go through the strategy back to Next or Previous.
 */
using System;
using System.Collections.Generic;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using static System.Math;

namespace BB.Features.Chef.Common.Slider;

internal class SliderNode : WidgetNode
{
    /// <summary>
    /// Slides in the order they were added; GetSlideIndex results index into this list.
    /// </summary>
    private readonly List<ContainerNode> _slides;
    private readonly ContainerNode _container;

    private readonly ISliderStrategy _sliderStrategy;
    private readonly RepeatableCancellationTokenSource _animationTokenSource;

    private SwipeGesture _swipeGesture;

    private InterpolateIntervalAction<float> _moveAnimation;

    /// <summary>
    /// Stored squared (15 units) so the move check compares it with dx*dx + dy*dy without a square
    /// root.
    /// </summary>
    private const int TouchMoveThreshold = 15 * 15;
    private const float DefaultAnimationDurationInSeconds = 0.5f;
    public bool SwipeEnabled = true;
    public event System.Action ScrollStarted = () => { };
    public event System.Action<bool> ScrollEnded = _ => { };
    private Size _slideSize;
    /// <summary>
    /// Target slide on the unbounded line; it may be negative or above SlidesCount and is wrapped
    /// only when read or normalized.
    /// </summary>
    private int _currentInfiniteSlideIndex;
    /// <summary>
    /// Current scroll position on the same line; the fractional part is how far the view has moved
    /// from one slide toward the next.
    /// </summary>
    private float _currentPosition;

    /// <summary>
    /// _container must exist before SetSize, which sets its bounds, and InitAnimation must run
    /// before the animation properties are used, since they read _moveAnimation.
    /// </summary>
    public SliderNode(Game game, Size size, ISliderStrategy strategy, float swipeDimension) : base(game)
    {
        _animationTokenSource = new RepeatableCancellationTokenSource();

        _slides = new List<ContainerNode>();
        _container = new ContainerNode(Game);
        _sliderStrategy = strategy;
        AddChild(_container);

        SetSize(size);
        InitSwipeGesture(swipeDimension);
        InitAnimation();
    }

    public Func<float, float> AnimationTimeFunction
    {
        get => _moveAnimation.TimeFunction;
        set => _moveAnimation.TimeFunction = value;
    }

    public float AnimationDurationInSeconds
    {
        get => _moveAnimation.DurationInSeconds;
        set => _moveAnimation.DurationInSeconds = value;
    }

    public int CurrentSlideIndex => GetSlideIndex(_currentInfiniteSlideIndex);

    public int SlidesCount => _slides.Count;

    public override void ProcessEvent(Event e)
    {
        if (SwipeEnabled && e is AbstractTouchEvent evt)
        {
            _container.SendEvent(evt);
            evt.Ignore();
        }

        base.ProcessEvent(e);
    }

    public void AddSlide(ContainerNode slide)
    {
        ProcessRenderStateNode(slide);

        // New slides start hidden and only appear once ArrangeSlides selects them.
        slide.Visible = false;
        _slides.Add(slide);
        _container.AddChild(slide);
    }

    /// <summary>
    /// Brings both the index and the position back into 0..SlidesCount-1 while keeping the
    /// fraction; with 3 slides, index 7 and position 6.4 become 1 and 0.4.
    /// </summary>
    public void NormalizeCurrentIndex()
    {
        var fraction = (float)(_currentPosition - Floor(_currentPosition));

        _currentInfiniteSlideIndex = GetSlideIndex(_currentInfiniteSlideIndex);
        _currentPosition = GetSlideIndex((int)Floor(_currentPosition)) + fraction;
    }

    /// <summary>
    /// Cancels any running scroll and snaps the position to the target index, so the view jumps to
    /// the slide the scroll was heading for.
    /// </summary>
    public void StopAnimation()
    {
        _animationTokenSource.Cancel();
        _currentPosition = _currentInfiniteSlideIndex;
        ArrangeSlides();
    }

    public void ShowSlide(int infiniteIndex)
    {
        ScrollTo(infiniteIndex);
    }

    public void Next()
    {
        ScrollTo(_currentInfiniteSlideIndex + 1);
    }

    public void Previous()
    {
        ScrollTo(_currentInfiniteSlideIndex - 1);
    }

    public void ArrangeSlides()
    {
        // Example with 3 slides at position 4.25: floor 4 wraps to slide 1 at offset -0.25, and
        // ceiling 5 wraps to slide 2 at offset 0.75 slide sizes.
        var fraction = _currentPosition - Floor(_currentPosition);
        var visibleIndices = GetVisibleSlidesIndices();

        // Every slide is hidden first so that slides which left the view do not stay visible.
        foreach (var slide in _slides)
        {
            slide.Visible = false;
        }

        for (var i = 0; i < visibleIndices.Length; i++)
        {
            var index = visibleIndices[i];
            var slide = _slides[index];

            slide.TransformModel.Position = _sliderStrategy.GetSlidePosition(_slideSize, (float)(i - fraction));
            slide.Visible = true;
        }
    }

    protected override void ProceedToChildren(Event e)
    {
        // While swiping is on, pointer events outside the slider's area never reach the children;
        // touch events inside are passed on and then marked ignored.
        if (SwipeEnabled && e is AbstractPointerEvent evt)
        {
            if (IsInPoint(evt.Touch.Location))
            {
                base.ProceedToChildren(e);

                if (e is AbstractTouchEvent)
                {
                    e.Ignore();
                }
            }
        }
        else
        {
            base.ProceedToChildren(e);
        }
    }

    protected override void OnTouch(AbstractTouchEvent e)
    {
        if (SwipeEnabled)
        {
            switch (e)
            {
                case TouchEvent te:
                {
                    _swipeGesture.Begin(te.Touch);
                    te.Capture(this);
                    break;
                }
                case MoveEvent me:
                {
                    _swipeGesture.Move(me.Touch, me.MoveTouch);

                    var delta = me.Touch.Location - me.MoveTouch.Location;
                    // When the two touch locations are more than 15 units apart, the slides get a
                    // CancelTouchEvent, so a drag does not stay an ongoing touch for them.
                    if (delta.X * delta.X + delta.Y * delta.Y > TouchMoveThreshold)
                    {
                        _container.SendEvent(new CancelTouchEvent(me.Touch));
                    }

                    break;
                }
                case UpEvent ue:
                {
                    _swipeGesture.End(ue.Touch, ue.UpTouch);
                    break;
                }
                case CancelTouchEvent ce:
                {
                    _swipeGesture.Cancel(ce.Touch);
                    // Unblocks the container, which ScrollTo blocks while a scroll animates.
                    _container.BlockEvents = false;
                    break;
                }
            }
        }

        base.OnTouch(e);
    }

    private void OnSwipe(Touch touch, SwipeDirection swipeDirection)
    {
        _sliderStrategy.Swipe(this, swipeDirection);
    }

    private void OnScrollChanged(float val)
    {
        _currentPosition = val;
        ArrangeSlides();
    }

    private void SetSize(Size size)
    {
        var rectangle = new Rectangle(size);

        _slideSize = size;

        BoundingRect = rectangle;
        _container.BoundingRect = rectangle;
        TouchableArea = rectangle;
    }

    private void ProcessRenderStateNode(AbstractNode node)
    {
        foreach (var rsNode in node.FindByType<RenderStatesNode>())
        {
            var interfaceMask = Monosyne.Graphics.Effects.Mask.InterfaceMask;
            var effectMask = (uint?)rsNode.RenderStates.Effect?.ImplementedInterfacesMask ?? 0;

            rsNode.RenderStates.Effect = Game.RenderSupport.EffectFactory.CreateEffect(effectMask | interfaceMask);
        }
    }

    /// <summary>
    /// async void, so Next, Previous and ShowSlide return at once while the scroll animates.
    /// </summary>
    private async void ScrollTo(int index)
    {
        // The target is stored before the count check; with zero or one slide, no animation runs
        // and _currentPosition is left as it was.
        _currentInfiniteSlideIndex = index;

        if (SlidesCount <= 1)
        {
            return;
        }

        // Cancelling first lets a new scroll take over from a running one; the new animation
        // starts from wherever _currentPosition has reached.
        _animationTokenSource.Cancel();
        System.Threading.CancellationToken token = _animationTokenSource.Token;

        _moveAnimation.StartValue = _currentPosition;
        _moveAnimation.EndValue = index;

        // Slides receive no events during the scroll. ScrollEnded gets true when this scroll's
        // token was cancelled by a later scroll or by StopAnimation.
        _container.BlockEvents = true;
        ScrollStarted();
        await _moveAnimation.StartActionAsync(this.GetFramePulse(), token);
        _container.BlockEvents = false;

        ScrollEnded(token.IsCancellationRequested);
    }

    private void InitAnimation()
    {
        _moveAnimation = new InterpolateIntervalAction<float>();
        _moveAnimation.DurationInSeconds = DefaultAnimationDurationInSeconds;
        _moveAnimation.InterpolateFunction = MathHelper.LinearInterpolation;
        // The default is a 0.5 second quad ease-out; both the timing and the duration can be
        // replaced through the public properties.
        _moveAnimation.TimeFunction = Tweeners.Quad.EaseOutOnUnitIntervalDelegate;
        // Each interpolated value goes through OnScrollChanged, which rearranges the slides on
        // every animation step.
        _moveAnimation.ValueChange += OnScrollChanged;
    }

    private void InitSwipeGesture(float swipeDimension)
    {
        _swipeGesture = new SwipeGesture(swipeDimension);
        _swipeGesture.Swipe += OnSwipe;
    }

    private int[] GetVisibleSlidesIndices()
    {
        // At a whole-number position the floor equals the ceiling and a single slide is shown, as
        // at 2.0; otherwise both neighbours are shown.
        var firstVisibleIndex = (int)Floor(_currentPosition);
        var secondVisibleIndex = (int)Ceiling(_currentPosition);

        if (firstVisibleIndex == secondVisibleIndex)
        {
            return new[] { GetSlideIndex(firstVisibleIndex) };
        }

        return new[] { GetSlideIndex(firstVisibleIndex), GetSlideIndex(secondVisibleIndex) };
    }

    private int GetSlideIndex(int infiniteIndex)
    {
        // An empty list yields 0, so the modulo below never divides by zero.
        if (SlidesCount == 0)
        {
            return 0;
        }

        // The C# remainder keeps the dividend's sign, so negatives are shifted up: -1 with 3
        // slides gives -1, then 2.
        var index = infiniteIndex % SlidesCount;

        if (index < 0)
        {
            index += SlidesCount;
        }

        return index;
    }
}
