/*
 * Manages a clouds overlay placed at one edge of a range of map sections, which can show a load
 * error with a retry button. Subclasses choose, through GetLimitIndex, which section index the
 * clouds and the scroll block sit at. ShowClouds inserts the clouds view into the map at that
 * index. RemoveClouds and HideCloudsAsync take it out again and reset that index's draw order. A
 * single flag makes showing and removing do nothing when repeated. Clicking retry hides the error
 * and raises Retry with this block.
 */
using System;
using System.Threading.Tasks;
using BB.App.Map.Assets;
using BB.App.Map.Views;
using BB.Assets;
using Monosyne;
using Monosyne.Components;
using RemoteResources;

namespace BB.App.Map.Sections
{
    public abstract class ScrollBlock : IDisposable
    {
        private readonly IMapView _map;
        private readonly ScrollBlockPosition _blockPosition;
        private bool _areCloudsShown;
        private readonly ICloudsView _cloudsView;
        private int _cloudsViewIndex;
        private const string GenericErrorMessage = "There was a problem loading the map. Please make sure you are connected to the internet and try again...";
        private const string GenericRetryButtonText = "Retry Connection";
        private const string LowSpaceErrorMessage = "There's not enough storage on your device! Make some space to complete your download.";
        private const string LowSpaceRetryButtonText = "Retry";

        public event Action<ScrollBlock> Retry = a => { };

        protected ScrollBlock(IMapView map, IMapContentFactory contentFactory, ScrollBlockPosition blockPosition)
        {
            _map = map;
            _blockPosition = blockPosition;

            _cloudsView = contentFactory.CreateClouds();
            // Maximum draw order, so the clouds draw above every map section.
            _cloudsView.Content.DrawOrder = int.MaxValue;

            _cloudsView.RetryClicked += OnRetry;
        }

        public abstract int GetLimitIndex(IntRange loadingRange);
        public abstract bool CanShowClouds(IntRange lockRange, IntRange loadedRange);

        public void RemoveClouds()
        {
            if (_areCloudsShown == false)
            {
                return;
            }

            RemoveCloudsInternal();
        }

        public async Task HideCloudsAsync()
        {
            if (_areCloudsShown == false)
            {
                return;
            }

            await _cloudsView.HideAsync();
            RemoveCloudsInternal();
        }

        public void ShowClouds(IntRange loadingRange)
        {
            var index = GetLimitIndex(loadingRange);

            ShowClouds(index);
        }

        private void ShowClouds(int index)
        {
            if (_areCloudsShown == true)
            {
                return;
            }
            
            _cloudsViewIndex = index;
            // Play is marshalled to the clouds' game, while adding the view to the map happens
            // right away on the caller's thread.
            _cloudsView.Content.Game.MarshalAsync(_cloudsView.Play);
            _map.AddSection(index, _cloudsView, true);
            _areCloudsShown = true;
        }

        public void BlockMap(IntRange range)
        {
            var index = GetLimitIndex(range);

            _map.BlockScrolling(index, _blockPosition);
        }
        
        /// <summary>
        /// A view that is still in the map is removed in Dispose mode; a detached view is disposed
        /// directly.
        /// </summary>
        public void Dispose()
        {
            _cloudsView.RetryClicked -= OnRetry;
            
            if (_cloudsView.Content.Parent != null)
            {
                _cloudsView.RemoveFromParent(ComponentRemoveMode.Dispose);
            }
            else
            {
                _cloudsView.Dispose();
            }
        }

        public void ShowError(Exception e)
        {
            var message = GenericErrorMessage;
            var buttonText = GenericRetryButtonText;

            // A low-disk-space exception gets its own message and button text; any other
            // exception, including null, uses the generic ones.
            if (e is RemoteResourceLowDiskSpaceException)
            {
                message = LowSpaceErrorMessage;
                buttonText = LowSpaceRetryButtonText;
            }
            
            _cloudsView.ShowErrorMessage(message, buttonText);
        }

        private void RemoveCloudsInternal()
        {
            if (_cloudsView.Content.Parent != null)
            {
                _cloudsView.RemoveFromParent();
            }

            // Uses the index stored when the clouds were shown, not the one for the current range.
            _map.ResetDrawOrder(_cloudsViewIndex);
            _areCloudsShown = false;
        }

        private void OnRetry()
        {
            _cloudsView.HideErrorMessage();

            Retry(this);
        }
    }
}
