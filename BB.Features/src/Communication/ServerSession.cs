/*
 * Builds a ServerSession from an authentication response and holds the values for one login. The
 * factory reads only the first account in the response. It copies that account's platform, oAuth
 * and game data, plus some top-level response fields, into the session, and maps the one-reward
 * DTO and tier list into a OneRewardInfo. Most session fields are readonly after construction.
 * Only the login, session and refresh tokens change, through UpdateSession.
 */
using System;
using System.Linq;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.Utils;
using BB.Features.OneReward;
using BB.MonosyneExt;

namespace BB.Features.Communication
{

  internal class ServerSessionFactory : IServerSessionFactory
  {
    public ServerSession Create(AuthenticationResponse response)
    {
      // Only the first account is used: an empty accounts array throws IndexOutOfRangeException
      // here.
      var accountDto = response.accounts[0];
      var platformDto = accountDto.platform;
      var gameDto = accountDto.game;
      // Argument order must match the constructor: response.isInstalled becomes FirstLogin, and
      // gameDto.user_id is passed last as UserId.
      return new ServerSession(platformDto.sessionId, platformDto.randomSeed, accountDto.oAuth.token,
        CreateOneRewardSettings(response.oneReward, response.oneRewardTiers), gameDto.timestamp.ToDateTime(),
        gameDto.dwSessionId, response.isInstalled, response.loginToken, response.static_data_version,
        gameDto.user_id);
    }

    private static OneRewardInfo CreateOneRewardSettings(
      BB.Features.Communication.Authentication.Dto.OneRewardDto oneRewardDto,
      BB.Features.Communication.Authentication.Dto.OneRewardTierDto[] oneRewardTierDtoList)
    {
      return new OneRewardInfo()
      {
        Active = oneRewardDto.active,
        Tier = (OneRewardTier) oneRewardDto.tierId,
        BaseUrl = oneRewardDto.baseUrl,
        AppKey = oneRewardDto.appKey,
        Platform = oneRewardDto.platform,
        TierInfos = oneRewardTierDtoList.Select(d => new StatusModel(d.oneRewardTierId, d.name)).ToArray()
      };
    }
  }

    public class ServerSession
    {
        public readonly string SessionId;
        public readonly uint   RandomSeed;
        public readonly string Token;
        public string LoginToken {
            get;
            private set;
        }
        
        public string SessionToken {
            get;
            private set;
        }
        public string RefreshToken {
            get;
            private set;
        }
        public readonly OneRewardInfo OneRewardInfo;
        public readonly DateTime CreatedAt;
        public readonly string DwSessionId;
        public readonly bool FirstLogin;
        public readonly int UserId;
        public readonly string StaticDataVersion;

        public ServerSession(string sessionId, uint randomSeed, string token, OneRewardInfo oneRewardInfo,
            DateTime createdAt, string dwSessionId, bool firstLogin, string loginToken, string staticDataVersion, int userId)
        {
            SessionId = sessionId;
            RandomSeed = randomSeed;
            Token = token;
            OneRewardInfo = oneRewardInfo;
            CreatedAt = createdAt;
            DwSessionId = dwSessionId;
            FirstLogin = firstLogin;
            LoginToken = loginToken;
            StaticDataVersion = staticDataVersion;
            UserId = userId;
        }

        /// <summary>
        /// After this call LoginToken is an empty string, not the token received at authentication,
        /// and the session and refresh tokens are filled for the first time.
        /// </summary>
        public void UpdateSession(string sessionToken, string refreshToken)
        {
            LoginToken = string.Empty;
            SessionToken = sessionToken;
            RefreshToken = refreshToken;
        }
    }
}
