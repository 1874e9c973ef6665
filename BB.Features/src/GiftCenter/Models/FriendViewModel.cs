/*
 * Holds one friend's display data and tracks gift-selection state for the gift center. The
 * constructor fixes identity, avatar and name strings. Selection and enabled flags raise events
 * only when their value actually changes. A gifting state passed in at construction makes the
 * friend excluded or restricted, and that decides whether it is selectable. A set of keys records
 * which message and reward combinations were already sent to this friend.
 */
using System;
using System.Collections.Generic;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Utils;

namespace BB.Features.GiftCenter.Models
{
    public class FriendViewModel
    {
        /// <summary>
        /// The multiplier that separates message type from reward type in CalculateKey.
        /// </summary>
        private const int KeyOffset = 1000;

        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check.
        /// </summary>
        public event Action<FriendViewModel> Selected = a => { };
        public event Action<bool> Enabled = a => { };

        private readonly GiftingStateType _giftingState;
        /// <summary>
        /// Keys built by CalculateKey, one for each message and reward pair already sent.
        /// </summary>
        private readonly HashSet<int> _alreadySent = new HashSet<int>();
        
        private bool _isSelected;
        private bool _isEnabled;
        private bool _excluded;

        public readonly bool IsOnline;
        
        public readonly string UserId;
        
        public readonly string SocialNetworkId;
        
        public readonly string FirstName;
        
        public readonly string LastName;
        
        public readonly string UserName;
        
        public readonly string FullName;

        public readonly string FullNameMultiline;
        
        public readonly long LastActivity;
        
        public readonly bool IsGiftSender;
        
        public readonly UserAvatarModel Avatar;
        
        public readonly FriendsCenterRelationsModel Relations;

        public readonly int FrameId;
        
        public readonly int Level;

        public string RestrictionDescription;
        
        public bool UseSocialIcon;

        public FriendViewModel(
            string userId, 
            string socialNetworkId, 
            string firstName, 
            string lastName, 
            string userName, 
            bool isOnline, 
            long lastActivity, 
            bool isGiftSender, 
            int frameId = 0, 
            int level = 0, 
            string avatarUri = null, 
            UserAvatarModel avatar = null,
            GiftingStateType giftingState = GiftingStateType.None,
            FriendsCenterRelationsModel relations = null
        )
        {
            _giftingState = giftingState;
            UserId = userId;
            SocialNetworkId = socialNetworkId;
            FirstName = firstName;
            LastName = lastName;
            UserName = userName;
            IsOnline = isOnline;
            LastActivity = lastActivity;
            IsGiftSender = isGiftSender;
            FrameId = frameId;
            Level = level;
            Relations = relations;

            // An explicit avatar wins. Otherwise a URL avatar is used when avatarUri has text, and
            // a social avatar built from socialNetworkId when it does not.
            if (avatar != null)
            {
                Avatar = avatar;
            }
            else
            {
                Avatar = string.IsNullOrEmpty(avatarUri) 
                    ? UserAvatarConverter.CreateSocial(socialNetworkId) 
                    : new UserAvatarModel(UserAvatarType.Url, avatarUri);
            }

            // True when LastName has non-whitespace text. Only then is a separator added, so "Ann"
            // with "Lee" gives "Ann Lee", while "Ann" with "  " gives just "Ann".
            var emptyLastName = !string.IsNullOrWhiteSpace(LastName);
            string resultedLastName = emptyLastName ? LastName : string.Empty;
            FullName = FirstName + (emptyLastName ? " " : string.Empty) + resultedLastName;
            
            // The same rule as FullName, but with a line break in place of the space.
            FullNameMultiline = FirstName + 
                (emptyLastName ? StringConstants.NewLine : string.Empty) +
                resultedLastName;
        }

        public bool IsSelected
        {
            get => _isSelected;
            // The assignment happens before Selected is raised, so handlers already see the new
            // value; setting the current value again raises nothing.
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    Selected(this);
                }
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            // Enabled is raised with the new value, and only when the value changes.
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    Enabled(_isEnabled);
                }
            }
        }

        public bool IsExcluded
        {
            // An Excluded gifting state cannot be cleared by setting this to false; the setter
            // only controls the extra local flag.
            get => _giftingState == GiftingStateType.Excluded || _excluded;
            set => _excluded = value;
        }

        /// <summary>
        /// A friend is selectable only when neither excluded nor restricted.
        /// </summary>
        public bool IsSelectable => !IsExcluded && !IsRestricted;

        public bool IsRestricted => _giftingState == GiftingStateType.Restricted;

        public void SendedWith(MessageType messageType, RewardType rewardType)
        {
            _alreadySent.Add(CalculateKey(messageType, rewardType));
        }

        public bool AlreadySent(MessageType messageType, RewardType rewardType)
        {
            return _alreadySent.Contains(CalculateKey(messageType, rewardType));
        }

        /// <summary>
        /// For example, message type 2 with reward type 5 gives 2 * 1000 + 5 = 2005. Keys stay
        /// distinct as long as every reward value lies between 0 and 999.
        /// </summary>
        private static int CalculateKey(MessageType messageType, RewardType rewardType)
        {
            return KeyOffset * (int) messageType + (int) rewardType;
        }
    }
}
