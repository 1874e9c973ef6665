/*
 * Turns the chat server endpoints into async calls. Each method hands the shared request conveyor
 * a fixed RPC address and a lambda that builds the request body. Because a lambda is passed rather
 * than a finished object, the server session id is read whenever the conveyor invokes it, not when
 * the method is called. Responses come back typed as the generic argument of MakeRequestAsync.
 */
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Chat.Dto;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;
using JetBrains.Annotations;
using System.Threading.Tasks;

namespace BB.Features.Chat.Communication
{
    internal class ChatApi : IChatApi
    {
        /// <summary>
        /// The addresses are static, so every ChatApi instance shares them, and each address gets
        /// its own ServerCommunicator.
        /// </summary>
        private static readonly RpcAddress BlockUserRpc = new RpcAddress(new ServerCommunicator(), "chat/room/blockUser");
        private static readonly RpcAddress UnblockUserRpc = new RpcAddress(new ServerCommunicator(), "chat/room/unblockUser");
        private static readonly RpcAddress MuteUserRpc = new RpcAddress(new ServerCommunicator(), "chat/room/muteUser");
        private static readonly RpcAddress MuteListRpc = new RpcAddress(new ServerCommunicator(), "chat/room/muteList");
        private static readonly RpcAddress BlockListRpc = new RpcAddress(new ServerCommunicator(), "chat/room/userBlockList");
        private static readonly RpcAddress ReportUserRpc = new RpcAddress(new ServerCommunicator(), "chat/room/reportUser");
        private static readonly RpcAddress PurchaseSmiliesRpc = new RpcAddress(new ServerCommunicator(), "purchase/smilies");
        private static readonly RpcAddress RelationStatusRpc = new RpcAddress(new ServerCommunicator(), "user/getRelationStatus");
        private static readonly RpcAddress GenerateTokenRpc = new RpcAddress(new ServerCommunicator(), "chat/admin/generateToken");

        private readonly ServerSession _serverSession;
        private readonly GameSession _gameSession;
        private readonly IRequestConveyor _conveyor;

        public ChatApi(ServerSession serverSession,
            GameSession gameSession,
            IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _gameSession = gameSession;
            _conveyor = conveyor;
        }

        /// <summary>
        /// Block and unblock send the same BlockListRequest shape and expect BlockUserResponse;
        /// only the address differs.
        /// </summary>
        public Task<BlockUserResponse> BlockUserAsync(string userId) =>
            _conveyor.MakeRequestAsync<BlockUserResponse>(BlockUserRpc,
                () => new BlockListRequest { sid = _serverSession.SessionId, user_id = userId });

        public Task<BlockUserResponse> UnblockUserAsync(string userId) =>
            _conveyor.MakeRequestAsync<BlockUserResponse>(UnblockUserRpc,
                () => new BlockListRequest { sid = _serverSession.SessionId, user_id = userId });

        /// <summary>
        /// Mute and unmute both go to MuteUserRpc, and is_muted is 1 here and 0 in UnmuteUserAsync,
        /// which is the only difference between the two calls.
        /// </summary>
        public Task<MuteUserResponse> MuteUserAsync(string userId, int roomId, string roomName) =>
            _conveyor.MakeRequestAsync<MuteUserResponse>(MuteUserRpc,
                () => new MuteUserRequest
                {
                    sid = _serverSession.SessionId,
                    user_id = userId,
                    room_id = roomId,
                    room_name = roomName,
                    is_muted = 1
                });

        public Task<MuteUserResponse> UnmuteUserAsync(string userId, int roomId, string roomName) =>
            _conveyor.MakeRequestAsync<MuteUserResponse>(MuteUserRpc,
                () => new MuteUserRequest
                {
                    sid = _serverSession.SessionId,
                    user_id = userId,
                    room_id = roomId,
                    room_name = roomName,
                    is_muted = 0
                });

        /// <summary>
        /// Unlike the other calls, which take a target id, this one sends the signed-in user's id,
        /// taken from the game session profile.
        /// </summary>
        public Task<BlockListResponse> BlockListAsync() =>
            _conveyor.MakeRequestAsync<BlockListResponse>(BlockListRpc,
                () => new BlockListRequest { sid = _serverSession.SessionId, user_id = _gameSession.UserProfile.UserId });

        /// <summary>
        /// The response is deserialized straight into an array of MutedUser, with no wrapper
        /// response type.
        /// </summary>
        public Task<MutedUser[]> MuteListAsync() =>
            _conveyor.MakeRequestAsync<MutedUser[]>(MuteListRpc,
                () => new MuteListRequest { sid = _serverSession.SessionId });

        public Task<ReportUserResponse> ReportUserAsync(string userId, int roomId, string roomName, string gameid, int playersCount) =>
            _conveyor.MakeRequestAsync<ReportUserResponse>(ReportUserRpc,
                () => new ReportUserRequest
                {
                    sid = _serverSession.SessionId,
                    user_id = userId,
                    room_id = roomId,
                    room_name = roomName,
                    game_id = gameid,
                    players = playersCount
                });

        /// <summary>
        /// The numeric smiley id goes out as a string in smilies_id; this call and the two below
        /// are the only ones that pass RequestExecutionParams with isSerialized true.
        /// </summary>
        public Task<PurchaseSmileyResponse> PurchaseSmileyAsync(int id) =>
            _conveyor.MakeRequestAsync<PurchaseSmileyResponse>(PurchaseSmiliesRpc,
                () => new PurchaseSmileyRequest(){ sid = _serverSession.SessionId, smilies_id = id.ToString() }, executionParams: new RequestExecutionParams(isSerialized: true));

        public Task<RelationStatusResponse> GetRelationStatusAsync(string playerId) =>
            _conveyor.MakeRequestAsync<RelationStatusResponse>(RelationStatusRpc,
                () => new RelationStatusRequest(){ sid = _serverSession.SessionId, player_id = playerId }, executionParams: new RequestExecutionParams(isSerialized: true));

        /// <summary>
        /// The request carries only the session id.
        /// </summary>
        public Task<GenerateTokenResponse> GenerateTokenAsync() =>
            _conveyor.MakeRequestAsync<GenerateTokenResponse>(GenerateTokenRpc,
                () => new AuthenticatedRequest { sid = _serverSession.SessionId }, executionParams: new RequestExecutionParams(isSerialized: true));
    }
}
