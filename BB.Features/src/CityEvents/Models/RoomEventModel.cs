/*
 * Client model of a room event, filled from a server DTO, with a time check for whether the event
 * is running and two shared comparers. Comparer orders events by StartTime, then EventId, and
 * places nulls first. EqualityComparer treats two models as equal only when every field,
 * EventObject included, matches. It hashes the same fields, so equal models hash alike.
 */
using System.Collections.Generic;
using BB.Features.CityEvents.Events;

namespace BB.Features.CityEvents.Models
{
    public class RoomEventModel
    {
        public int CityId;
        public int EventId;
        public RoomEventTypes BlitzEventType;
        public string Icon;
        public string Title;
        public bool IsSilent;
        public long StartTime;
        public long EndTime;
        public bool SfsAware;
        public string Description1;
        public string Description2;
        public int Version;
        public int ModeId;
        public bool IsPromo;
        public bool IsTimerEnabled;
        public bool IsModeSectionPromo;
        public CityEvent EventObject;

        /// <summary>
        /// Zero in either bound means no limit, so such an event is always active. Otherwise the
        /// window includes its start and excludes its end: with Start 100 and End 200, the event is
        /// active at 100 and 199 but not at 200.
        /// </summary>
        public bool IsActive
        {
            get
            {
                var currentTime = Time.UnixTimestamp;
                
                return StartTime == 0 || EndTime == 0 || (StartTime <= currentTime && EndTime > currentTime);
            }
        }

        /// <summary>
        /// Returns null when EventObject is null or not a T, so callers must check the result.
        /// </summary>
        public T GetEvent<T>() where T : CityEvent
        {
            return EventObject as T;
        }
        
        /// <summary>
        /// Shared instances, so callers need not create their own comparers.
        /// </summary>
        public static readonly IComparer<RoomEventModel> Comparer = new RoomEventModelComparer();
        
        public static readonly IEqualityComparer<RoomEventModel> EqualityComparer = new RoomEventModelEqualityComparer();
    }

    /// Allows Linq OrderBy to sort RoomEvent instances by StartTime
    public sealed class RoomEventModelComparer : IComparer<RoomEventModel>
    {
        public int Compare(RoomEventModel x, RoomEventModel y)
        {
            // A null x sorts before y, and a null y sorts after a non-null x.
            if (x == null)
            {
                return -1;
            }

            if (y == null)
            {
                return 1;
            }

            int timeCompare = x.StartTime.CompareTo(y.StartTime);

            return timeCompare != 0 ? timeCompare : x.EventId.CompareTo(y.EventId);
        }
    }

    public sealed class RoomEventModelEqualityComparer : IEqualityComparer<RoomEventModel>
    {
        public bool Equals(RoomEventModel x, RoomEventModel y)
        {
            // The same reference, including both null, counts as equal; a single null does not.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null))
            {
                return false;
            }

            if (ReferenceEquals(y, null))
            {
                return false;
            }

            // if changes in RoomEvent happens remember to edit this function :)
            return x.CityId == y.CityId &&
                   x.EventId == y.EventId &&
                   x.BlitzEventType == y.BlitzEventType &&
                   x.Icon == y.Icon &&
                   x.Title == y.Title &&
                   x.IsSilent == y.IsSilent &&
                   x.IsTimerEnabled == y.IsTimerEnabled &&
                   x.StartTime == y.StartTime &&
                   x.EndTime == y.EndTime &&
                   x.SfsAware == y.SfsAware &&
                   x.Description1 == y.Description1 &&
                   x.Description2 == y.Description2 &&
                   x.Version == y.Version &&
                   x.ModeId == y.ModeId &&
                   x.IsPromo == y.IsPromo &&
                   x.IsModeSectionPromo == y.IsModeSectionPromo &&
                   Equals(x.EventObject, y.EventObject);
        }

        /// <summary>
        /// Mixes every field that Equals compares by multiplying by 397 and XOR-ing in the next
        /// value. Unchecked lets the products wrap on overflow instead of throwing. For CityId 1
        /// and EventId 2, the first two steps give 1*397 ^ 2 = 399.
        /// </summary>
        public int GetHashCode(RoomEventModel model)
        {
            unchecked
            {
                var hashCode = model.CityId;
                
                hashCode = (hashCode * 397) ^ model.EventId;
                hashCode = (hashCode * 397) ^ (int)model.BlitzEventType;
                // Null and empty strings both add 0. Equal models still hash alike, and unequal
                // ones are allowed to collide.
                hashCode = (hashCode * 397) ^ (string.IsNullOrEmpty(model.Icon) ? 0 : model.Icon.GetHashCode());
                hashCode = (hashCode * 397) ^ (string.IsNullOrEmpty(model.Title) ? 0 : model.Title.GetHashCode());
                hashCode = (hashCode * 397) ^ model.IsSilent.GetHashCode();
                hashCode = (hashCode * 397) ^ model.StartTime.GetHashCode();
                hashCode = (hashCode * 397) ^ model.EndTime.GetHashCode();
                hashCode = (hashCode * 397) ^ model.SfsAware.GetHashCode();
                hashCode = (hashCode * 397) ^ (string.IsNullOrEmpty(model.Description1) ? 0 : model.Description1.GetHashCode());
                hashCode = (hashCode * 397) ^ (string.IsNullOrEmpty(model.Description2) ? 0 : model.Description2.GetHashCode());
                hashCode = (hashCode * 397) ^ model.Version;
                hashCode = (hashCode * 397) ^ model.ModeId;
                hashCode = (hashCode * 397) ^ model.IsPromo.GetHashCode();
                hashCode = (hashCode * 397) ^ model.IsTimerEnabled.GetHashCode();
                hashCode = (hashCode * 397) ^ model.IsModeSectionPromo.GetHashCode();
                hashCode = (hashCode * 397) ^ (model.EventObject != null ? model.EventObject.GetHashCode() : 0);

                return hashCode;
            }
        }
    }
}
