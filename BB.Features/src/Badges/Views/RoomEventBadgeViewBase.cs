/*
 * Keeps the event icons of a room event badge and rotates through them on the frame pulse.
 * FillEventIconsAsync creates up to the configured number of icons through the city event icon
 * factory; the first one added is shown at once through SetIcon, and when more than one exists,
 * ShowNextIcon runs every UpdateInterval of accumulated frame time. Disposing cancels pending
 * creation and disposes every stored icon.
 */
using BB.Assets;
using BB.Features.CityEvents.Icons;
using BB.Features.CityEvents.Models;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;

namespace BB.Features.Badges.Views
{
    public abstract class RoomEventBadgeViewBase : UiControl
    {
        /// <summary>
        /// One token for the whole lifetime of the view; it is cancelled only in OnDispose.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly List<AbstractNode> _children = new List<AbstractNode>();

        private const float UpdateInterval = 2500f;

        private readonly int _maxEventIconsCount;
        private readonly ICityEventIconFactory _cityEventIconFactory;

        private float _lastUpdateTime;
        private float _totalTime;
        private int _index;
        /// <summary>
        /// Raised by each fill; a fill that finds a newer value after an await disposes its result
        /// and stops, so only the latest fill adds icons.
        /// </summary>
        private int _fillVersion;
        
        protected RoomEventBadgeViewBase(int maxEventIconsCount,
                                         ContainerNode rootNode,
                                         IHierarchicContentManager contentManager,
                                         ICityEventIconFactory cityEventIconFactory) : base(rootNode, contentManager)
        {
            _maxEventIconsCount = maxEventIconsCount;
            _cityEventIconFactory = cityEventIconFactory;
            rootNode.GetFramePulse()
                .FramePulsate += OnFramePulse;
        }

        protected override void OnDispose()
        {
            _cancellationTokenSource.Cancel();
            ClearEventIcons();
        }

        /// <summary>
        /// Example: with frame times of 16, rotation fires on the first pulse where the time since
        /// the last switch reaches 2500. With zero or one icon nothing rotates, though time keeps
        /// adding up.
        /// </summary>
        private void OnFramePulse(float frameTime)
        {
            _totalTime += frameTime;

            if (_children.Count > 1 && _totalTime - _lastUpdateTime >= UpdateInterval)
            {
                _lastUpdateTime = _totalTime;
                ShowNextIcon();
            }
        }

        protected abstract void SetIcon(AbstractNode node);

        protected abstract void ShowNextIcon();

        /// <summary>
        /// The index is raised before the modulo: with three icons and _index 0, calls show icons
        /// 1, 2, 0 and so on; _index is not reset on clear, so a new list continues from the old
        /// count.
        /// </summary>
        protected void SetNextIcon()
        {
            if (_children.Count > 0)
                SetIcon(_children[++_index % _children.Count]);
        }

        protected async Task FillEventIconsAsync(RoomEventModel[] events)
        {
            ClearEventIcons();
            var fillVersion = ++_fillVersion;
            // Stops at the smaller of the configured maximum and the event count; with a maximum
            // of 3 and 5 events only the first 3 get icons.
            for (var index = 0; index < System.Math.Min(_maxEventIconsCount, events.Length); index++)
            {
                var eventModel = events[index];
                var result = await _cityEventIconFactory.CreateAsync(eventModel.BlitzEventType, _cancellationTokenSource.Token);

                // A cancelled creation skips only that event; a cancellation request or a newer
                // fill, checked right after it, ends the whole loop.
                if (result.IsCancelled) 
                    continue;

                if (_cancellationTokenSource.Token.IsCancellationRequested || fillVersion != _fillVersion)
                {
                    if (result.IsCompleted)
                        result.Result.Dispose();
                    return;
                }

                AddEventIcon(result.Result);
            }
        }

        /// <summary>
        /// Only the first icon is displayed directly; later ones wait in the list for the rotation.
        /// </summary>
        private void AddEventIcon(AbstractNode child)
        {
            if (_children.Count == 0)
            {
                SetIcon(child);
            }
            _children.Add(child);
        }

        private void ClearEventIcons()
        {
            foreach (var child in _children)
            {
                if (child.Parent != null)
                {
                    child.RemoveFromParent();
                }

                child.Dispose();
            }

            _children.Clear();
        }
    }
}
