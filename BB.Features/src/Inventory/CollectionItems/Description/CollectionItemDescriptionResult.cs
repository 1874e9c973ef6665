/*
 * Carries how the item description closed: Closed or SendCollection, optionally with the item's
 * view model.
 */
using BB.Features.Inventory.CollectionItems.Models;

namespace BB.Features.Inventory.CollectionItems.Description
{
	public class CollectionItemDescriptionResult
	{
		public enum CloseState{ Closed, SendCollection }

        public readonly CloseState State;
        public readonly CollectionItemViewModel CollectionItemViewModel;

        /// <summary>
        /// This constructor leaves CollectionItemViewModel null, so readers must check it before
        /// use.
        /// </summary>
        public CollectionItemDescriptionResult(CloseState state)
		{
			State = state;
		}

        public CollectionItemDescriptionResult(CloseState state, CollectionItemViewModel collectionItemViewModel)
        {
	        State = state;
	        this.CollectionItemViewModel = collectionItemViewModel;
        }
	}
}
