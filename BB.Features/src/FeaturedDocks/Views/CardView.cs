/*
 * Drives one card in a featured dock. The constructor looks up the card's child nodes by id, and
 * SetItem then repaints them for an Item: it cancels work left from the previous item, resets
 * border, banner, shadow and event templates, applies each badge, and sets lock state, remote
 * artwork, stars and saturation. Closing and Event badges share one Countdown, whose Updated
 * handler refreshes the banner timer and whose Stopped handler resets a closing banner or rebuilds
 * the event panel. Event templates are built asynchronously under a cancellation token that
 * SetItem and OnDispose cancel, so late results are disposed instead of shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.CityEvents.Models;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views.Events;
using BB.Features.Resources.Remote;
using BB.Features.Stars.Views;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Graphics.Effects;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.FeaturedDocks.Views
{
    internal class CardView : ContentView, ICardView
    {
        /// <summary>
        /// Event template limits per card size, looked up through _maxEventsAmount by the item's
        /// size in ShowEvents.
        /// </summary>
        private const int MaxEventsOnUnknownCard = 1;
        private const int MaxEventsOnSmallCard = 1;
        private const int MaxEventsOnMediumCard = 3;
        private const int MaxEventsOnLargeCard = 3;

        /// <summary>
        /// Starts with an empty handler, so invoking Clicked needs no null check even with no
        /// subscribers.
        /// </summary>
        public event Action<Item> Clicked = a => { };

        private readonly IUiFactory _uiFactory;
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        private readonly Countdown _countdown;
        private readonly RepeatableCancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Maps each size listed in the constructor to its event limit; a size missing from it
        /// makes the indexer in ShowEvents throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CardInfo.Size, int> _maxEventsAmount;

        private readonly ICardBannerComponent _cardBannerComponent;

        private readonly IDisposable _layerDisposable;
        private readonly IReadOnlyList<AbstractNode> _layers;

        private readonly ContainerNode _rootNode;
        private readonly ContainerNode _cardPlaceholder;
        private readonly ContainerNode _starsPlaceholder;

        private readonly IControlComponentHolder _bgColorStates;
        private readonly IControlComponentHolder _shadowStates;

        private readonly IControlComponentHolder _gainStarsStates;
        private readonly AbstractTextRendererNode _unlockCityText;
        private readonly AbstractButtonNode _playButton;

        private readonly IControlComponentHolder _lockedStates;
        private readonly AbstractTextRendererNode _numLevelText;

        private readonly ContainerNode _eventsContainer;

        private readonly IStarsView _starsView;

        /// <summary>
        /// Event template views currently in _eventsContainer; replaced by ShowEvents and emptied
        /// by RemoveTemplates.
        /// </summary>
        private IEventTemplateView[] _eventTemplates;
        private Item _item;

        public IReadOnlyList<AbstractNode> Views => _layers;

        public Size Size { get; }

        public CardInfo.Size TemplateSize { get; set; }

        public CardView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader loader, IUiFactory uiFactory) : base(rootNode, contentManager)
        {
            _rootNode = rootNode;
            _uiFactory = uiFactory;

            var contentNode = rootNode.FindByIdAndVerify<ControlNode>("content");
            _cardBannerComponent = new CardBannerComponent(rootNode.FindByIdAndVerify<ContainerNode>("ribbons_container"));
            _bgColorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bg_color");
            _shadowStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("shadow");

            _gainStarsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("gain_stars");
            _unlockCityText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("unlock_city");
            _playButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("play_button");

            _lockedStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("locked");
            _numLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_level");

            _eventsContainer = rootNode.FindByIdAndVerify<ContainerNode>("events_cont");

            _cardPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("card_placeholder");
            // The remote artwork node lives inside the card placeholder; SetItem sizes it to the
            // placeholder and sets its path for each item.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(rootNode.Game, loader);
            _cardPlaceholder.AddChild(_remoteResourceNode);

            // One countdown is shared by Closing and Event badges; StartCountdown and
            // StopCountdown attach and detach its handlers.
            _countdown = new Countdown(rootNode.Game.FramePulse, 1000f, 1000f);
            _cancellationTokenSource = new RepeatableCancellationTokenSource();

            _starsView = uiFactory.Create<IStarsView>();
            _starsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("stars_placeholder");
            _starsPlaceholder.AddChild(_starsView);

            _maxEventsAmount = new Dictionary<CardInfo.Size, int>
            {
                {CardInfo.Size.Unknown, MaxEventsOnUnknownCard},
                {CardInfo.Size.Small, MaxEventsOnSmallCard},
                {CardInfo.Size.Medium, MaxEventsOnMediumCard},
                {CardInfo.Size.Large, MaxEventsOnLargeCard},
                {CardInfo.Size.FullPage, MaxEventsOnLargeCard}
            };

            _eventTemplates = Array<IEventTemplateView>.Empty;

            // The lambda reads _item when the button is clicked, so it reports whatever item
            // SetItem last assigned.
            _playButton.Clicked += () => Clicked(_item);

            // _layerDisposable is kept so OnDispose can dispose what the extraction returned; Size
            // comes from the content node's bounds at construction and is not recomputed when
            // items change.
            _layerDisposable = rootNode.ExtractLayersForScrollItem(out _layers);
            Size = contentNode.BoundingRect.Size();
        }

        public Item GetItem() => _item;

        public virtual void SetItem(Item item)
        {
            // Cancelling first makes a ShowEvents still awaiting for the previous item see a
            // cancelled token and dispose its views; StopCountdown detaches the handlers so a
            // running countdown cannot reset the banner or rebuild events using the new item's
            // badges.
            _cancellationTokenSource.Cancel();
            StopCountdown();

            _item = item;
            // Gives the play button an id per item, e.g. item id 42 yields "play_button_42".
            _playButton.Id = $"play_button_{item.Id}";

            // Shadow, templates, border and banner are reset before badges are applied, because
            // SetBanner and SetBorderColor only switch states on and nothing else would clear what
            // the previous item set.
            _shadowStates.ToState("hide");

            RemoveTemplates();
            SetBorderColor(CardInfo.BadgeType.None);
            _cardBannerComponent.AsDefault();

            // Badges are applied in order, so the last one wins the border color and, where it
            // sets one, the banner; for example New followed by Sale leaves the border "red".
            foreach (var badge in _item.Badges)
            {
                SetBorderColor(badge.Type);
                SetBanner(badge);
            }

            SetLockStatus();

            // The node is resized to the placeholder's current bounds before its path is set.
            _remoteResourceNode.BoundingRect = new Rectangle(_cardPlaceholder.BoundingRect.Size());
            _remoteResourceNode.Path = _item.ResourcePath;

            SetStars(item);

            // Runs last so the saturation follows the lock state of the item just set.
            SetSaturation();
        }

        public void SetPosition(int x, int y)
        {
            // Every layer gets the same position, so the layers extracted from one card stay
            // aligned.
            _layers.ForEach(l => l.TransformModel.Position = new Vector2D(x, y));
        }

        protected override void OnDispose()
        {
            // Templates and countdown are cleared first; the token is cancelled so an unfinished
            // ShowEvents disposes its views instead of adding them to a disposed card.
            RemoveTemplates();
            StopCountdown();

            _layerDisposable.Dispose();
            _cancellationTokenSource.Cancel();
            _cardPlaceholder.RemoveChild(_remoteResourceNode, ComponentRemoveMode.Disposing);
            _starsPlaceholder.RemoveChild(_starsView, ComponentRemoveMode.Disposing);

            _countdown.Dispose();
            base.OnDispose();
        }

        private void SetStars(Item item)
        {
            // When hidden, the placeholder is only hidden; the stars view keeps the info it was
            // last given.
            if (item.StarsVisible)
            {
                _starsView.SetInfo(item.StarsProgress);
                _starsView.Scale(_starsPlaceholder, StretchMode.FitOutside, StretchDirection.UpOrDown);
                _starsPlaceholder.Hidden = false;
            }
            else
            {
                _starsPlaceholder.Hidden = true;
            }
        }

        private void SetLockStatus()
        {
            // City and Level locks each show their own hint and set the play button to "up2" while
            // resetting the other hint to "default"; an unlocked item uses "up1" for a free round
            // and "up" otherwise.
            if (_item.Lock.Type == ItemLockType.City)
            {
                _gainStarsStates.ToState("show");
                _unlockCityText.SetText(_item.Lock.UnlockCity);
                _playButton.ToState("up2");
                _lockedStates.ToState("default");
            }
            else if (_item.Lock.Type == ItemLockType.Level)
            {
                _lockedStates.ToState("show");
                _numLevelText.SetText(_item.Lock.UnlockLevel.ToString());
                _playButton.ToState("up2");
                _gainStarsStates.ToState("default");
            }
            else
            {
                var playButtonState = _item.IsFreeRound ? "up1" : "up";
                _playButton.ToState(playButtonState);
                _lockedStates.ToState("default");
                _gainStarsStates.ToState("default");
            }

            // Checked after the lock type, so a locked item ends with "dis" whatever its lock
            // type; for example a Level lock with LockState Locked goes "up2" then "dis".
            if (_item.LockState == ItemLockState.Locked)
            {
                _playButton.ToState("dis");
            }
        }

        private void SetSaturation()
        {
            // Locked items render with saturation 0, all others with 1.
            var targetSaturation = _item.LockState == ItemLockState.Locked ? 0 : 1;

            var nodes = _layers.SelectMany(x => x.FindByType<ColorCorrectionNode>());

            foreach (var node in nodes)
            {
                // Only nodes whose saturation differs by more than float.Epsilon get the new value
                // and a new Saturation effect, so repeated calls with the same lock state create
                // no new effects.
                if (Math.Abs(node.ColorCorrectionModel.Saturation - targetSaturation) > float.Epsilon)
                {
                    node.ColorCorrectionModel.Saturation = targetSaturation;
                    node.RenderStates.Effect = new Saturation(_rootNode.RenderSupport);
                }
            }
        }

        /// <summary>
        /// Sets the banner only; border color is handled by SetBorderColor, and badge types without
        /// a case here, such as None, leave the banner as it is.
        /// </summary>
        private void SetBanner(Badge badge)
        {
            switch(badge.Type)
            {
                case CardInfo.BadgeType.New:
                {
                    _cardBannerComponent.AsNew();
                    return;
                }
                case CardInfo.BadgeType.Elite:
                {
                    _cardBannerComponent.AsElite();
                    return;
                }
                case CardInfo.BadgeType.Closing:
                {
                    var badgeClosing = badge.AsClosing();
                    SetItemWithLimitedTime(badgeClosing.Time);
                    return;
                }
                case CardInfo.BadgeType.Sale:
                {
                    // A sale ending in 2 minutes shows AsSale with 2 minutes left; an expired sale
                    // falls back to the default banner but keeps the "red" border set earlier.
                    var timeLeft = badge.AsSale().Time - Time.Now;
                    if (timeLeft > TimeSpan.Zero)
                    {
                        _cardBannerComponent.AsSale(timeLeft);
                    }
                    else
                    {
                        _cardBannerComponent.AsDefault();
                    }

                    return;
                }
                case CardInfo.BadgeType.Classic:
                {
                    _cardBannerComponent.AsClassic();
                    return;
                }
                case CardInfo.BadgeType.Event:
                {
                    // Event cards also show the shadow, which SetItem hides again for the next
                    // item.
                    _shadowStates.ToState("show");
                    SetItemWithEvents(badge.AsEvent().Models);
                    return;
                }
            }
        }

        private void CountdownOnUpdated(TimeSpan timeSpan)
        {
            // Seconds are truncated to a whole number, so 90.7 seconds left shows as 90.
            _cardBannerComponent.SetCountdown((long)timeSpan.TotalSeconds);
        }

        /// <summary>
        /// A Closing badge drops to the default banner; an Event badge clears its templates and
        /// rebuilds the panel, which also starts a countdown to the next active end time if any
        /// active events remain.
        /// </summary>
        private void CountdownOnStopped(TimeSpan timeSpan)
        {
            foreach (var badge in _item.Badges)
            {
                switch(badge.Type)
                {
                    case CardInfo.BadgeType.Closing:
                    {
                        _cardBannerComponent.AsDefault();
                        break;
                    }
                    case CardInfo.BadgeType.Event:
                    {
                        // StopCountdown detaches the handlers before SetItemWithEvents attaches
                        // them again through StartCountdown.
                        StopCountdown();
                        RemoveTemplates();
                        SetItemWithEvents(badge.AsEvent().Models);
                        break;
                    }
                }
            }
        }

        private void SetItemWithLimitedTime(DateTime endTime)
        {
            // An end time 5 minutes ahead shows AsClosing with 5 minutes and starts the countdown;
            // an end time already passed shows the default banner and starts nothing.
            var timeLeft = endTime - Time.Now;
            if (timeLeft > TimeSpan.Zero)
            {
                _cardBannerComponent.AsClosing(timeLeft);
                StartCountdown(endTime);
            }
            else
            {
                _cardBannerComponent.AsDefault();
            }
        }

        private void SetItemWithEvents(RoomEventModel[] eventsModel)
        {
            // The banner updates in every case; the template panel appears only when the item asks
            // for it, but the countdown runs either way.
            _cardBannerComponent.AsEvent(eventsModel);

            if (_item.ShowEventsPanel)
            {
                ShowEvents(eventsModel);
            }

            StartEventsCountdown(eventsModel);
        }

        private void StartEventsCountdown(RoomEventModel[] eventModels)
        {
            // The countdown targets the earliest end among active events, e.g. active events
            // ending in 5 and 20 minutes give a countdown to the 5-minute one; with none active no
            // countdown starts.
            if (eventModels.Count(e => e.IsActive) > 0)
            {
                StartCountdown(eventModels.Where(e => e.IsActive).Min(e => e.EndTime).ToDateTime());
            }
        }

        /// <summary>
        /// The handlers are detached before being attached, so starting twice never adds them
        /// twice.
        /// </summary>
        private void StartCountdown(DateTime time)
        {
            _countdown.Updated -= CountdownOnUpdated;
            _countdown.Stopped -= CountdownOnStopped;
            _countdown.Updated += CountdownOnUpdated;
            _countdown.Stopped += CountdownOnStopped;
            _countdown.Start(time);
        }

        private void StopCountdown()
        {
            _countdown.Updated -= CountdownOnUpdated;
            _countdown.Stopped -= CountdownOnStopped;
            _countdown.Stop();
        }

        /// <summary>
        /// Being async void, callers do not wait for it; the token is captured before awaiting so
        /// that a Cancel issued meanwhile by SetItem or OnDispose is seen afterwards.
        /// </summary>
        private async void ShowEvents(RoomEventModel[] eventModels)
        {
            var token = _cancellationTokenSource.Token;
            // Caps active events by item size: a Small item shows at most one, a Medium item at
            // most three.
            var events = eventModels.Where(e => e.IsActive).Take(_maxEventsAmount[_item.Size]).ToArray();
            var eventsViews = await CreateTemplatesAsync(events, token);

            // Cancelled results are disposed and never stored, so _eventTemplates holds only views
            // attached to the container.
            if (token.IsCancellationRequested)
            {
                foreach (var eventsView in eventsViews)
                {
                    eventsView.Dispose();
                }
            }
            else
            {
                foreach (var eventsView in eventsViews)
                {
                    _eventsContainer.AddChild(eventsView);
                }
                // Stored so RemoveTemplates can detach and dispose them later; ShowEvents does not
                // remove earlier templates itself, which is why SetItem and CountdownOnStopped
                // call RemoveTemplates first.
                _eventTemplates = eventsViews;
            }
        }

        /// <summary>
        /// Builds the templates one after another, returning them positioned but not yet attached
        /// to any container.
        /// </summary>
        private async Task<IEventTemplateView[]> CreateTemplatesAsync(RoomEventModel[] events, CancellationToken token)
        {
            var current = Vector2D.Zero;
            var delta = Vector2D.Zero;
            var eventTemplates = new List<IEventTemplateView>(events.Length);
            for (var index = 0; index < events.Length; index++)
            {
                var model = events[index];

                var templateView = await CreateEventTemplateViewAsync(model);
                // The first template's size fixes the start point and step used for all of them.
                if (index == 0)
                {
                    (current, delta) = CalculateParameters(templateView, events.Length);
                }
                templateView.Content.TransformModel.Position = current;
                current += delta;

                eventTemplates.Add(templateView);

                // The check follows the Add, so a view built before cancellation is still returned
                // and the caller can dispose it; the returned array may then be shorter than
                // events.
                if (token.IsCancellationRequested)
                {
                    break;
                }
            }

            return eventTemplates.ToArray();
        }

        /// <summary>
        /// Large and full-page items get vertical templates, all others horizontal ones.
        /// </summary>
        private Task<IEventTemplateView> CreateEventTemplateViewAsync(RoomEventModel model) => _item.IsLargeOrFullPage
                    ? CreateEventTemplateViewAsync<IEventVerticalTemplateView>(model)
                    : CreateEventTemplateViewAsync<IEventHorizontalTemplateView>(model);

        private Task<IEventTemplateView> CreateEventTemplateViewAsync<T>(RoomEventModel model) where T : IEventTemplateView
        {
            // The template is created and given its icon and two description lines inside
            // TaskUtils.Run.
            return TaskUtils.Run(() => _uiFactory.Create<T>()
                    .WithIcon(model.BlitzEventType)
                    .WithDescription(model.Description1, model.Description2));
        }

        private (Vector2D, Vector2D) CalculateParameters(IEventTemplateView templteView, int eventsCount)
        {
            Vector2D current;
            Vector2D delta;
            if (_item.IsLargeOrFullPage)
            {
                // Large cards lay events in a centered row: container width 600, template width
                // 150 and 3 events start at x 75 and step to 225 and 375.
                current = new Vector2D((_eventsContainer.BoundingRect.Width - templteView.Width * eventsCount) / 2.0f, 0);
                delta = new Vector2D(templteView.Width, 0);
            }
            else
            {
                // Other cards stack events upward from the bottom: container height 300 and
                // template height 80 give y 220, 140 and 60.
                current = new Vector2D(0, _eventsContainer.BoundingRect.Height - templteView.Height);
                delta = new Vector2D(0, -templteView.Height);
            }
            return (current, delta);
        }

        private void RemoveTemplates()
        {
            // _eventTemplates is cleared after removal, so removing again disposes nothing twice;
            // every removal disposes the views.
            foreach (var eventTemplate in _eventTemplates)
            {
                _eventsContainer.RemoveChild(eventTemplate, ComponentRemoveMode.Disposing);
            }
            _eventTemplates = Array<IEventTemplateView>.Empty;
        }

        private void SetBorderColor(CardInfo.BadgeType type)
        {
            switch (type)
            {
                case CardInfo.BadgeType.None:
                {
                    _bgColorStates.ToState("default");
                    return;
                }
                case CardInfo.BadgeType.New:
                {
                    _bgColorStates.ToState("new");
                    return;
                }
                case CardInfo.BadgeType.Elite:
                {
                    _bgColorStates.ToState("elite");
                    return;
                }
                case CardInfo.BadgeType.Closing:
                {
                    _bgColorStates.ToState("closing");
                    return;
                }
                case CardInfo.BadgeType.Sale:
                {
                    _bgColorStates.ToState("red");
                    return;
                }
                case CardInfo.BadgeType.Classic:
                {
                    _bgColorStates.ToState("classic");
                    return;
                }
                case CardInfo.BadgeType.Event:
                {
                    _bgColorStates.ToState("orange");
                    return;
                }
                // A badge type without a mapped state throws, which also aborts SetItem when its
                // badge loop reaches it.
                default: throw new ArgumentOutOfRangeException($"No border color type {type}");
            }
        }
    }
}
