/*
 * Defines the events that inventory code dispatches to report changes. Each is an IEvent carrying
 * at most one read-only value, set in its constructor. UserAvatarChangedEvent,
 * CityLevelChangedEvent and CityCompletedEvent carry no data; they hide their constructor and
 * expose one shared Default instance. HideCollectionItemsEvent carries no data either, but it can
 * be created freely.
 */
using BB.Controllers;
using BB.Features.User.Models;

namespace BB.Features.Inventory.Events
{
    public class PrivacyChangedEvent : IEvent
    {
        public readonly Privacy Privacy;

        public PrivacyChangedEvent(Privacy privacy)
        {
            Privacy = privacy;
        }
    }

    public class AvatarFrameChangedEvent : IEvent
    {
        public readonly int AvatarFrameId;

        public AvatarFrameChangedEvent(int avatarFrameId)
        {
            AvatarFrameId = avatarFrameId;
        }
    }

    /// <summary>
    /// Raised by the custom dauber tab after activation or purchase; DauberId is the dauber that is
    /// now active.
    /// </summary>
    public class DauberChangedEvent: IEvent
    {
        public readonly int DauberId;
        
        public DauberChangedEvent(int dauberId)
        {
            DauberId = dauberId;
        }
    }

    public class HideCollectionItemsEvent : IEvent
    {
    }

    /// <summary>
    /// CityId tells handlers which city's collection items to show.
    /// </summary>
    public class ShowCollectionItemsEvent : IEvent
    {
        public readonly int CityId;
        
        public ShowCollectionItemsEvent(int cityId)
        {
            CityId = cityId;
        }
    }

    /// <summary>
    /// DauberColorId is the int produced by IColorConverter.ToInt, as the dauber tab sends it, not
    /// a Color value.
    /// </summary>
    public class DauberColorChangedEvent: IEvent
    {
        public readonly int DauberColorId;
        
        public DauberColorChangedEvent(int dauberColorId)
        {
            DauberColorId = dauberColorId;
        }
    }

    public class UserAvatarChangedEvent: IEvent
    {
        /// <summary>
        /// Shared instance; the private constructor lets no other code create one.
        /// </summary>
        public static readonly UserAvatarChangedEvent Default = new UserAvatarChangedEvent();

        private UserAvatarChangedEvent()
        {
            
        }
    }

    public class FlagChangedEvent : IEvent
    {
        public readonly string Flag;
        
        public FlagChangedEvent(string flag)
        {
            Flag = flag;
        }
    }

    public class CityLevelChangedEvent : IEvent
    {
        public static readonly CityLevelChangedEvent Default = new CityLevelChangedEvent();

        private CityLevelChangedEvent()
        {
            
        }
    }

    public class CityCompletedEvent : IEvent
    {
        public static readonly CityCompletedEvent Default = new CityCompletedEvent();
        private CityCompletedEvent()
        {
        }
    }

    public class CityPostcardsPageChangedEvent : IEvent
    {
        public readonly bool IsOnlySlotCitiesOnPage;

        public CityPostcardsPageChangedEvent(bool isOnlySlotCitiesOnPage)
        {
            IsOnlySlotCitiesOnPage = isOnlySlotCitiesOnPage;
        }
    }

    public class InventoryTabActivated : IEvent
    {
        public readonly InventoryTab Tab;

        public InventoryTabActivated(InventoryTab tab)
        {
            Tab = tab;
        }
    }

    /// <summary>
    /// Internal, so only this assembly can raise or handle it.
    /// </summary>
    internal class FriendshipStatusChangedEvent : IEvent
    {
        public readonly bool AreFriends;

        public FriendshipStatusChangedEvent(bool areFriends)
        {
            AreFriends = areFriends;
        }
    }
}
