/*
 * Serves a grid of ColumnsCount columns over a paged list of friends, where cell (Row, Column)
 * maps to the flat index Row * ColumnsCount + Column. An optional social button sits at flat index
 * 0 and pushes every user one place along. Only one window of users is held: _data, starting at
 * _offset out of _totalCount. A request for a cell outside that window raises PreviousDataRequired
 * or NextDataRequired and returns null, so the listener can load that batch through SetData. The
 * file also holds the social button model and a binding that pairs invitation data models with the
 * template views built for them.
 */
using System;
using BB.Features.SocialNetwork.Friends.Models;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Bsn.Nfc.Models
{
    public class NewFriendsCenterDataModel: AbstractTableModel
    {
        private FriendsCenterUserModel[] _data;
        private int _offset;
        private int _totalCount;
        private int _rowsCount;
        /// <summary>
        /// Holds the last cell that asked for a batch, so VerifyVisibleData can tell when that cell
        /// has been filled.
        /// </summary>
        private Index? _lastDataRequiredIndex;
        private SocialButtonModel _socialButton;

        public event Action<int> NextDataRequired = _ => { };
        public event Action<int> PreviousDataRequired = _ => { };

        public NewFriendsCenterDataModel(int visibleColumnsCount)
        {
            ColumnsCount = visibleColumnsCount;
        }

        public sealed override int RowsCount => _rowsCount;

        public sealed override int ColumnsCount { get; }

        /// <summary>
        /// Integer division, so 5 columns give 2 and 4 columns give 2.
        /// </summary>
        public int ColumnsCenter => ColumnsCount / 2;

        public void VerifyVisibleData()
        {
            // Calling Data here can raise a load event again and store the index again if the cell
            // is still outside the loaded window.
            if (_lastDataRequiredIndex.HasValue && Data(_lastDataRequiredIndex.Value) != null)
            {
                _lastDataRequiredIndex = null;
            }
        }

        public override object Data(Index index)
        {
            var (state, indexValue, offset) = ValidateIndexState(index);

            switch (state)
            {
                case IndexState.SocialButton:
                    return _socialButton;

                // Reached for any index at or past the total. It returns without storing the index
                // or raising an event, so no load is asked for past the end.
                case IndexState.NegativeIndex:
                    // Invalid index
                    return null;

                case IndexState.PreviousBatch:
                    // The event gets the flat index, which already counts the social button slot
                    // if there is one. The switch then falls through to store the index and return
                    // null.
                    PreviousDataRequired(indexValue);
                    break;

                case IndexState.NextButch:
                    NextDataRequired(indexValue);
                    break;

                case IndexState.ValidIndex:
                    return _data[indexValue - offset];
            }

            _lastDataRequiredIndex = index;
            return null;
        }

        public void SetData(int offset, FriendsCenterUserModel[] data, int totalCount)
        {
            // Offset must lie in 0..totalCount. An offset equal to totalCount is accepted and
            // describes an empty window at the end.
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), $"Offset[{offset}] is below zero");
            }

            if (offset > totalCount)
            {
                throw new ArgumentOutOfRangeException(nameof(offset),
                    $"Offset[{offset}] is beyond total amount[{totalCount}]");
            }

            _offset = offset;
            _data = data;
            _totalCount = totalCount;
            UpdateRowsCount();
        }

        public void SetSocialButton(SocialButtonModel socialButton)
        {
            _socialButton = socialButton;
            UpdateRowsCount();
        }

        public void RemoveSocialButton()
        {
            SetSocialButton(null);
        }

        /// <summary>
        /// Resetting _rowsCount is followed by a recount, so while a social button is set the grid
        /// still has one row.
        /// </summary>
        public void ClearData()
        {
            _offset = 0;
            _totalCount = 0;
            _rowsCount = 0;
            _data = Array.Empty<FriendsCenterUserModel>();
            UpdateRowsCount();
        }

        /// <summary>
        /// Rows are the ceiling of (users plus button) divided by ColumnsCount; 7 users plus a
        /// button over 4 columns give 8 / 4 = 2 rows, and 9 users plus a button give 3.
        /// </summary>
        private void UpdateRowsCount()
        {
            var count = _totalCount;

            if (_socialButton != null)
            {
                ++count;
            }

            _rowsCount = count / ColumnsCount;

            if (count % ColumnsCount > 0)
            {
                ++_rowsCount;
            }
        }

        /// <summary>
        /// The position is counted from the start of the loaded array, shifted by one for the
        /// button; _offset is not added. With 4 columns, a button and the user at _data[4], the
        /// index is 5, the row is 1 and the column is 1. A missing user gives index -1, row 0 and
        /// column -1.
        /// </summary>
        public int GetColumn(FriendsCenterUserModel userModel)
        {
            var index = IndexOf(userModel);
            var row = index / ColumnsCount;
            return index - row * ColumnsCount;
        }

        private int IndexOf(FriendsCenterUserModel userModel)
        {
            int index = _data.IndexOf(userModel);

            if (index < 0)
            {
                return index;
            }

            if (_socialButton != null)
            {
                ++index;
            }

            return index;
        }

        /// <summary>
        /// Unlike Data, TypeRole and GetData never raise load events or store an index; cells
        /// outside the window simply give null.
        /// </summary>
        public override Type TypeRole(Index index)
        {
            var (state, indexValue, offset) = ValidateIndexState(index);

            switch (state)
            {
                case IndexState.SocialButton:
                    return _socialButton.GetType();

                case IndexState.ValidIndex:
                    return _data[indexValue - offset].GetType();

                default:
                    return null;
            }
        }

        public object GetData(Index index)
        {
            var (state, indexValue, offset) = ValidateIndexState(index);

            switch (state)
            {
                case IndexState.SocialButton:
                    return _socialButton;

                case IndexState.ValidIndex:
                    return _data[indexValue - offset];

                default:
                    return null;
            }
        }

        private (IndexState State, int IndexValue, int Offset) ValidateIndexState(Index index)
        {
            // With a button, both offset and total move up by one, so indexValue - offset still
            // points into _data.
            var offset = _offset;
            var total = _totalCount;
            // For example, with a button, _offset 10, 20 loaded users and a total of 50, offset
            // becomes 11 and total becomes 51. Flat index 0 is the button, 51 is past the end, 5
            // is before the window, 31 is after it (31 > 11 + 19), and 20 maps to _data[9].
            var indexValue = index.Row * ColumnsCount + index.Column;

            if (_socialButton != null)
            {
                ++offset;
                ++total;

                if (indexValue == 0)
                {
                    return (IndexState.SocialButton, indexValue, offset);
                }
            }

            // The total is checked before the window, so an index past the end never triggers a
            // load.
            if (indexValue >= total)
            {
                // Index beyond total amount
                return (IndexState.NegativeIndex, indexValue, offset);
            }

            if (indexValue < offset)
            {
                // Insert data before
                return (IndexState.PreviousBatch, indexValue, offset);
            }

            // When _data is empty this bound is offset - 1, so every index from offset up to the
            // total counts as the next batch.
            if (indexValue > offset + _data.Length - 1)
            {
                // Insert data after
                return (IndexState.NextButch, indexValue, offset);
            }

            // Correct index
            return (IndexState.ValidIndex, indexValue, offset);
        }

        private enum IndexState
        {
            SocialButton,
            NegativeIndex,
            PreviousBatch,
            NextButch,
            ValidIndex
        }
    }

    public class SocialButtonModel
    {
        public readonly SocialButtonMode Mode;
        public readonly int SyncCount;

        /// <summary>
        /// Being private, the constructor leaves the two factories as the only way to build the
        /// model; a Connect button always has SyncCount 0.
        /// </summary>
        private SocialButtonModel(SocialButtonMode mode, int syncCount)
        {
            Mode = mode;
            SyncCount = syncCount;
        }

        public static SocialButtonModel CreateConnect()
        {
            return new SocialButtonModel(SocialButtonMode.Connect, 0);
        }

        public static SocialButtonModel CreateSync(int amount)
        {
            return new SocialButtonModel(SocialButtonMode.Sync, amount);
        }
    }

    public class NewFriendsCenterInvitationDataViewBinding : DataViewBindingEx
    {
        private readonly BB.Features.Models.Rewards.InviteRewardInfo _inviteReward;
        private readonly INewFriendsCenterViewsFactory _friendsCenterViewsFactory;

        /// <summary>
        /// Each Bind pairs a data model type with a template view type, and the RegisterViewFactory
        /// calls below supply a creator for each of those views. The invite reward is read from the
        /// session once, here.
        /// </summary>
        public NewFriendsCenterInvitationDataViewBinding(Communication.GameSession session, INewFriendsCenterViewsFactory friendsCenterViewsFactory)
        {
            _friendsCenterViewsFactory = friendsCenterViewsFactory;
            _inviteReward = session.InviteReward;
            
            Bind<Shared.Models.FriendsCenterInvitationElementDataModel, Nfc.Views.NewFriendsCenterInvitationElementTemplateView>();
            Bind<Shared.Models.FriendsCenterInvitationSeparatorDataModel, Shared.Views.FriendsCenterInvitationSeparatorTemplateView>();
            Bind<Shared.Models.FriendsCenterInvitationHeaderDataModel, Shared.Views.FriendsCenterInvitationHeaderTemplateView>();
            Bind<Shared.Models.FriendsCenterMoreFriendsDataModel, Shared.Views.FriendsCenterMoreFriendsTemplateView>();
            Bind<Shared.Models.FriendsCenterNoRequestsDataModel, Shared.Views.FriendsCenterNoRequestsTemplateView>();
            
            RegisterViewFactory(CreateNewFriendsCenterElementTemplateView);
            RegisterViewFactory(_friendsCenterViewsFactory.CreateFriendsCenterInvitationSeparatorTemplateView);
            RegisterViewFactory(_friendsCenterViewsFactory.CreateFriendsCenterInvitationHeaderTemplateView);
            RegisterViewFactory(FriendsCenterMoreFriendsTemplateViewFactory);
            RegisterViewFactory(_friendsCenterViewsFactory.CreateNoRequestsTemplateView);
        }
        
        public Shared.Views.IFriendsCenterInvitationElementTemplateViewObserver Observer { get; set; }
        public global::BB.Features.Views.Components.FramePulseProgressComponent AnimationBlinkComponent { get; set; }

        /// <summary>
        /// Observer and AnimationBlinkComponent are read each time a view is created, so changing
        /// them affects only views made afterwards.
        /// </summary>
        private Nfc.Views.NewFriendsCenterInvitationElementTemplateView CreateNewFriendsCenterElementTemplateView()
        {
            var view = _friendsCenterViewsFactory.CreateNewFriendsCenterInvitationElementTemplateView();
            view.Observer = Observer;
            view.AnimationBlinkComponent = AnimationBlinkComponent;
            return view;
        }

        private Shared.Views.FriendsCenterMoreFriendsTemplateView FriendsCenterMoreFriendsTemplateViewFactory()
        {
            var view = _friendsCenterViewsFactory.CreateFriendsCenterMoreFriendsTemplateView();
            // Without a reward, the view is returned without any invite reward info set.
            if (_inviteReward != null)
            {
                view.SetInviteRewardInfo(_inviteReward);
            }
            return view;
        }
    }
}
