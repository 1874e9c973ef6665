/*
 * Keeps a map from user id to the latest user data seen in room events. Construction subscribes to
 * five service events, and Dispose removes the same handlers, so Dispose is what detaches the
 * repository. Join events and room updates insert or overwrite entries, while quit and leave
 * events remove them.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Common.Events;

namespace BB.Bingo.Room.Modules.Features.Achievements.Users
{
    internal class UsersRepository : IUsersRepository, IDisposable
    {
        private readonly Dictionary<int, UserDataModel> _usersInfo = new Dictionary<int, UserDataModel>();
        private readonly BingoEventAggregator _eventAggregator;

        public UsersRepository(BingoEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _eventAggregator.Service.RoomUpdated.SubscribeWithReplay(OnRoomUpdated);
            _eventAggregator.Service.UserJoinedRound.Subscribe(AddUser);
            _eventAggregator.Service.UserJoinRoom.Subscribe(AddUser);
            _eventAggregator.Service.UserQuit.Subscribe(RemoveUser);
            _eventAggregator.Service.UserLeftRoom.Subscribe(RemoveUser);
        }
        
        /// <summary>
        /// Throws KeyNotFoundException for an unknown id; callers that cannot be sure the user is
        /// present use TryGet.
        /// </summary>
        public UserDataModel Get(int userId)
        {
            return _usersInfo[userId];
        }

        public bool TryGet(int userId, out UserDataModel model)
        {
            return _usersInfo.TryGetValue(userId, out model);
        }

        public void Dispose()
        {
            _eventAggregator.Service.RoomUpdated.Unsubscribe(OnRoomUpdated);
            _eventAggregator.Service.UserJoinedRound.Unsubscribe(AddUser);
            _eventAggregator.Service.UserJoinRoom.Unsubscribe(AddUser);
            _eventAggregator.Service.UserQuit.Unsubscribe(RemoveUser);
            _eventAggregator.Service.UserLeftRoom.Unsubscribe(RemoveUser);
        }

        private void RemoveUser(BingoUserDataModel model)
        {
            // Removing an id that is not stored does nothing.
            _usersInfo.Remove(model.user_data_id);
        }

        private void AddUser(BingoUserDataModel model)
        {
            _usersInfo[model.user_data_id] = model;
        }

        private void OnRoomUpdated(BingoRoomUpdateDataModel model)
        {
            // Room updates only add or overwrite users. A user missing from USERS_DATA keeps its
            // old entry until a quit or leave event removes it.
            if (model.USERS_DATA != null)
            {
                foreach (var userModel in model.USERS_DATA)
                {
                    _usersInfo[userModel.user_data_id] = userModel;
                }
            }
        }
    }
}
