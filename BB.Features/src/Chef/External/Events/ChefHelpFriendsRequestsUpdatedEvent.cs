/*
 * Chef event carrying the current count of help-friends requests and whether sending an ingredient
 * is available, both fixed at construction.
 */
using BB.Features.Chef.Popup.Common.Events;

namespace BB.Features.Chef.External.Events {
    internal class ChefHelpFriendsRequestsUpdatedEvent : ChefEvent {
        public readonly int RequestsCount;
        public readonly bool IsIngredientSendAvailable;

        public ChefHelpFriendsRequestsUpdatedEvent(int requestsCount, bool isIngredientSendAvailable) {
            RequestsCount = requestsCount;
            IsIngredientSendAvailable = isIngredientSendAvailable;
        }
    }
}
