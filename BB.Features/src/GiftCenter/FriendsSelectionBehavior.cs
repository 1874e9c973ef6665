/*
 * Tracks which friends in a list are selected and keeps the number of selections within
 * MaxSelectedFriends. SetFriends attaches FriendOnSelected to each view model's Selected event and
 * seeds SelectedFriendsCount. Clean detaches those handlers before a new list is taken, and
 * SetFriends calls it itself. Single changes arrive through FriendOnSelected, while SelectAll
 * changes many friends with the handler detached and raises one ItemsSelectionChanged for the
 * batch. After each change, ChangeUnselectedItemsState disables unselected friends at the cap and
 * enables all of them below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.GiftCenter.Models;

namespace BB.Features.GiftCenter
{
    public class FriendsSelectionBehavior
    {
        public readonly int MaxSelectedFriends;

        private IReadOnlyCollection<FriendViewModel> _friends;

        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event Action<IReadOnlyCollection<FriendViewModel>> ItemsSelectionChanged = _ => { };

        public FriendsSelectionBehavior(int maxSelectedFriends)
        {
            MaxSelectedFriends = maxSelectedFriends;
        }

        /// <summary>
        /// Changed only by SetFriends, SelectAll, FriendOnSelected and Clean, which resets it to
        /// zero.
        /// </summary>
        public int SelectedFriendsCount { get; private set; }

        public void SetFriends(IReadOnlyCollection<FriendViewModel> friends, bool dropStates)
        {
            Clean();
            _friends = friends;

            if (_friends != null)
            {
                foreach (var friend in _friends)
                {
                    // Dropping states clears every selection and enables every friend, so the
                    // count stays at 0.
                    if (dropStates)
                    {
                        friend.IsSelected = false;
                        friend.IsEnabled = true;
                    }
                    else if (friend.IsSelected)
                    {
                        // When states are kept, friends that arrive already selected are counted,
                        // e.g. 2 preselected gives a count of 2.
                        SelectedFriendsCount++;
                    }

                    friend.Selected += FriendOnSelected;
                }
            }

            // Only needed when states are kept, because dropping them has already enabled
            // everyone; e.g. with a cap of 2 and 2 preselected, the rest are disabled here.
            if (!dropStates)
            {
                ChangeUnselectedItemsState();
            }
        }

        public void Clean()
        {
            //Unsubscribe from old ones
            if (_friends != null)
            {
                UnsubscribeViewModels();
            }

            SelectedFriendsCount = 0;
            _friends = null;
        }

        public void DisableAllFriends()
        {
            if (_friends != null)
            {
                foreach (var friend in _friends)
                {
                    friend.IsEnabled = false;
                }
            }
        }

        public void EnableAllFriends()
        {
            if (_friends != null)
            {
                foreach (var friend in _friends)
                {
                    friend.IsEnabled = true;
                }
            }
        }

        public void SelectAll(bool select)
        {
            //That way I won't invoke any additional events
            var freeSpots = MaxSelectedFriends - SelectedFriendsCount;
            var changedFriends = new List<FriendViewModel>(MaxSelectedFriends);

            // Friends are walked in collection order; e.g. a cap of 5 with 2 selected gives 3 free
            // spots, so the first 3 unselected selectable friends are selected.
            foreach (var friend in _friends)
            {
                // Detached while IsSelected changes so that FriendOnSelected cannot count the same
                // change a second time; it is reattached at the end of each iteration.
                friend.Selected -= FriendOnSelected;
                if (select)
                {
                    if (freeSpots > 0)
                    {
                        if (!friend.IsSelected && friend.IsSelectable)
                        {
                            friend.IsSelected = true;
                            freeSpots--;
                            changedFriends.Add(friend);
                            SelectedFriendsCount++;
                        }
                    }
                    else
                    {
                        // Reattached here because break skips the reattach at the end of the loop
                        // body; the loop stops at the first friend reached after the spots run
                        // out.
                        friend.Selected += FriendOnSelected;
                        break;
                    }
                }
                else
                {
                    // Deselecting ignores the cap and clears every selected friend.
                    if (friend.IsSelected)
                    {
                        friend.IsSelected = false;
                        changedFriends.Add(friend);
                        SelectedFriendsCount--;
                    }
                }

                friend.Selected += FriendOnSelected;
            }

            // One notification for the whole batch, which may be an empty list if nothing changed.
            ItemsSelectionChanged.Invoke(changedFriends);
            ChangeUnselectedItemsState();
        }

        public void Select(string userId)
        {
            if (_friends != null)
            {
                var friend = _friends.FirstOrDefault(f => f.UserId == userId);
                // Unknown ids and unselectable friends are ignored, and SelectedFriendsCount is
                // not touched here.
                if (friend?.IsSelectable == true)
                {
                    friend.IsSelected = true;
                }
            }
        }

        private void FriendOnSelected(FriendViewModel friendViewModel)
        {
            // Moves the count one step toward the new state, so it relies on being called exactly
            // once per real change.
            if (friendViewModel.IsSelected)
            {
                SelectedFriendsCount++;
            }
            else
            {
                SelectedFriendsCount--;
            }

            ItemsSelectionChanged.Invoke(new[] {friendViewModel});
            ChangeUnselectedItemsState();
        }

        private void UnsubscribeViewModels()
        {
            foreach (var friend in _friends)
            {
                friend.Selected -= FriendOnSelected;
            }
        }

        private void ChangeUnselectedItemsState()
        {
            // At or above the cap, unselected friends are disabled and selected ones are left
            // untouched.
            if (SelectedFriendsCount >= MaxSelectedFriends)
            {
                foreach (var friend in _friends)
                {
                    if (!friend.IsSelected)
                    {
                        friend.IsEnabled = false;
                    }
                }
            }
            else if (_friends != null)
            {
                // Below the cap every friend is enabled again, which also undoes
                // DisableAllFriends; e.g. with a cap of 3, deselecting one of 3 drops the count to
                // 2 and enables all.
                foreach (var friend in _friends)
                {
                    friend.IsEnabled = true;
                }
            }
        }
    }
}
