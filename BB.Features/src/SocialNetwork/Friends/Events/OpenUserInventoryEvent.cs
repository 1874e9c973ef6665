/*
 * Carries the user whose inventory should open and which tab to show.
 */
using BB.Controllers;
using BB.Features.Inventory;
using BB.Features.User.Models;

namespace BB.Features.SocialNetwork.Friends.Events
{
    public class OpenUserInventoryEvent : IEvent
    {
        public readonly UserModel UserModel;
        public readonly InventoryTab Tab;

        public OpenUserInventoryEvent(UserModel userModel, InventoryTab tab)
        {
            UserModel = userModel;
            Tab = tab;
        }
    }
}
