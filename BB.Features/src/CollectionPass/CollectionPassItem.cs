/*
 * Wraps a collection pass model with a countdown that runs to the model's end time and raises
 * Expired when the countdown stops. Items sort active first, then by the earliest end time.
 * Dispose detaches the handler and disposes the countdown, so an item that is dropped without
 * Dispose keeps its timer running.
 */
using BB.Features.CollectionPass.Common.Models;
using BB.Features.Utils;
using Monosyne;
using System;

namespace BB.Features.CollectionPass
{
    public class CollectionPassItem : IComparable<CollectionPassItem>, IDisposable
    {
        /// <summary>
        /// The empty delegate means Expired() can be raised with no subscribers and no null check.
        /// </summary>
        public event Action Expired = delegate
        {
        };

        private readonly Countdown _countDown;

        private readonly CollectionPassModel _passModel;

        public bool IsActive => _passModel.IsActive;

        public string Id => _passModel.Id;

        public DateTime EndTime => _passModel.EndTime;

        public CollectionPassItem(IFramePulse framePulse, CollectionPassModel passModel)
        {
            _passModel = passModel;
            _countDown = new Countdown(framePulse, 1000f, 1000f);
            _countDown.Stopped += OnStopped;
            _countDown.Start(_passModel.EndTime);
        }

        public int CompareTo(CollectionPassItem other)
        {
            if (other == null)
            {
                return 1;
            }
            // Arguments are reversed so active sorts first: this active and other inactive gives
            // false.CompareTo(true) = -1.
            int activeOrder = other.IsActive.CompareTo(IsActive);
            if (activeOrder != 0)
            {
                return activeOrder;
            }
            // Within the same activity, the sooner end time sorts first; an item ending in one
            // hour comes before one ending in two.
            return DateTime.Compare(_passModel.EndTime, other._passModel.EndTime);
        }

        public void Dispose()
        {
            _countDown.Stopped -= OnStopped;
            _countDown.Dispose();
        }

        private void OnStopped(TimeSpan _)
        {
            Expired();
        }
    }
}
