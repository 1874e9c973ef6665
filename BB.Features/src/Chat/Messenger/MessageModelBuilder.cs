/*
 * Turns a received chat payload into a MessageModel: sender name and colours, purified text with
 * its smiley-encoded form, turn count, chat badge and avatar. The system user gets its bracketed
 * name run through smiley encoding and the system colour. Moderators in the game session get a
 * bracketed name and the moderator colour; everyone else gets black. Name colours are drawn at
 * random once per user id and kept for the builder's lifetime.
 */
using System;
using System.Collections.Generic;
using BB.Features.AchievementBadges;
using BB.Features.Chat.Dto;
using BB.Features.Communication;
using BB.Features.User.Avatar;
using Monosyne;

namespace BB.Features.Chat.Messenger
{
    internal class MessageModelBuilder
    {
        public const string SystemUserId = "-1";
        public const string InitialId = " ";

        private static readonly Color SystemTextColor = new Color(0, 104, 189);
        private static readonly Color ModeratorMessageColor = new Color(204, 0, 0);
        private static readonly Color DefaultMessageColor = Color.Black;

        /// <summary>
        /// Preset so the system user always gets the fixed system colour instead of a random one.
        /// </summary>
        private readonly Dictionary<string, Color> _userNameColors = new Dictionary<string, Color> {[SystemUserId] = SystemTextColor};

        private readonly Random _random;
        private readonly GameSession _gameSession;
        private readonly ChatMessageBuilder _chatMessageBuilder;
        private readonly IAchievementBadgeProvider _achievementBadgeProvider;

        public MessageModelBuilder(
            Random random,
            GameSession gameSession,
            ChatMessageBuilder chatMessageBuilder,
            IAchievementBadgeProvider achievementBadgeProvider
        )
        {
            _random = random;
            _gameSession = gameSession;
            _chatMessageBuilder = chatMessageBuilder;
            _achievementBadgeProvider = achievementBadgeProvider;
        }

        public MessageModel BuildModel(ReceivedMessageDto dto)
        {
            var model = new MessageModel();

            SetUserNameAndColor(model, dto);

            model.UserId = dto.userid;
            model.FbId = dto.fb_user_id;

            // Builds the encoded form too and keeps smileys the sender may have but this user
            // can't use.
            var purifiedMessage = _chatMessageBuilder.PurifyMessage(dto.text, true, false);
            model.Message = purifiedMessage.Text;
            model.MessageWithEncodedSmilies = purifiedMessage.TextWithEncodedSmilies;

            model.TurnInLevel = dto.tl;
            model.AchievementBadge = _achievementBadgeProvider.GetBadge(dto.userid, AchievementBadgePlace.Chat);
            model.Avatar = UserAvatarConverter.ToModel(dto.avatar);

            return model;
        }

        private void SetUserNameAndColor(
            MessageModel model,
            ReceivedMessageDto dto
        )
        {
            if (dto.userid == SystemUserId)
            {
                // A name that is a known smiley code may show as its glyph; otherwise the brackets
                // stay.
                model.UserName = _chatMessageBuilder.PurifyMessage("[" + dto.username + "]", true, false).TextWithEncodedSmilies;
                model.MessageColor = SystemTextColor;
            }
            else if (_gameSession.Moderators.Contains(dto.userid))
            {
                model.UserName = "[" + dto.username + "]";
                model.MessageColor = ModeratorMessageColor;
            }
            else
            {
                model.UserName = dto.username;
                model.MessageColor = DefaultMessageColor;
            }

            model.UserNameColor = GetUserNameColor(dto.userid);
        }

        /// <summary>
        /// The first call for an id draws a colour and stores it, so every later message from that
        /// user matches.
        /// </summary>
        private Color GetUserNameColor(string userId)
        {
            var result = _userNameColors;

            if (result.TryGetValue(userId, out var color))
            {
                return color;
            }

            color = RandomColor();
            result[userId] = color;

            return color;
        }

        private Color RandomColor()
        {
            // NextDouble is below 1, so the random part added to the fixed base stays under the
            // first constant.
            return new Color((uint) (_random.NextDouble() * 7829367) + 4281545523);
        }
    }
}
