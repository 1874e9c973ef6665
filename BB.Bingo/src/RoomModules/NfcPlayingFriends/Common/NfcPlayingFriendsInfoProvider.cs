/*
 * Holds the timing settings for friend-joined notifications and reports whether the module is
 * active. The three durations are read from dynamic config once, in the constructor, as whole
 * seconds. IsActive reads the social network setting on every access instead. Collect reports the
 * module's id, its plug-in type and that active flag.
 */
using System;
using BB.Features.Bsn;
using BB.Features.Communication.Authentication.Dto;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using DynamicConfig;
using Core;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
  internal class NfcPlayingFriendsInfoProvider : INfcPlayingFriendsInfoProvider, IModuleCollector
  {
    private readonly IBingoSocialNetworkSettings _socialNetworkSettings;
    
    public bool IsActive => _socialNetworkSettings.IsNfcPlayingFriendsEnabled;
    public string Id => nameof(NfcPlayingFriendsInfoProvider);
    public ModuleType Type => ModuleType.PlugIn;
    
    public TimeSpan ShowDurationSec { get; }
    public TimeSpan DisableBeforeRoundCountdownSec { get; }
    public TimeSpan CountdownAfterNotificationSec { get; }

    public NfcPlayingFriendsInfoProvider(IDynamicConfig dynamicConfig, IBingoSocialNetworkSettings socialNetworkSettings)
    {
      _socialNetworkSettings = socialNetworkSettings;
      // Example: a configured value of 5 gives a TimeSpan of 00:00:05. Later config changes are
      // not seen by this instance.
      ShowDurationSec = TimeSpan.FromSeconds(
        dynamicConfig.Get<int>("nfc_playing_friends_notifications:duration_s"));
      DisableBeforeRoundCountdownSec = TimeSpan.FromSeconds(
        dynamicConfig.Get<int>("nfc_playing_friends_notifications:disbale_before_round_countdown_s"));
      CountdownAfterNotificationSec = TimeSpan.FromSeconds(
        dynamicConfig.Get<int>("nfc_playing_friends_notifications:countdown_after_notification_s"));
    }

    public CollectResult Collect(CityModuleDto data)
    {
      // The city module data passed in is not used.
      return new CollectResult(Id, Type, IsActive);
    }
  }
}
