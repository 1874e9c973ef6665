/*
 * Defines string constants, each holding the text of a configuration key. Keys are lowercase
 * sections and names joined by colons, such as "http:timeout" or the three-part
 * "chef:leader_board:request_retry_count". Constants are grouped under one short comment per
 * section, and each identifier repeats its key in PascalCase so code can name a key without
 * retyping the string. No code runs here and nothing links one key to another: the code that reads
 * a key decides its type, unit and default. Every member is a const, so its value is copied into
 * each compiled caller, and a changed value takes effect only after those callers are rebuilt.
 */
namespace BB
{
    /// <summary>
    /// Every member is a public const string, so callers use the type name, as in
    /// ConfigConstants.Http_Timeout, and need no instance. Most identifiers map to their key text
    /// by one pattern: each underscore-separated part becomes a colon-separated segment, and each
    /// PascalCase part becomes snake_case. For example, Chef_Shuffles_RequestRetryIntervalMs gives
    /// "chef:shuffles:request_retry_interval_ms". Two values keep camelCase inside a segment, so a
    /// new key should copy the exact string of its configuration source rather than be derived from
    /// the identifier. Renaming an identifier leaves its key unchanged, while editing the string
    /// changes which key is meant.
    /// </summary>
    public class ConfigConstants
    {
        /// <summary>
        /// This key and End are the only keys with a single segment. Neither contains a colon, so
        /// neither belongs to a section.
        /// </summary>
        public const string Commit = "commit";

        // Stagedata
        public const string StageData_Name = "stage_data:name";
        /// <summary>
        /// Several stage_data keys come in pairs of a URL key and a path key, such as assets_url
        /// with assets_path and fs_assets_url with fs_assets_path. Each member of a pair is its own
        /// key, so setting one does not fill in the other.
        /// </summary>
        public const string StageData_BaseUrl = "stage_data:base_url";
        public const string StageData_AssetsUrl = "stage_data:assets_url";
        /// <summary>
        /// The assets_versions URL and path keys are separate from the plain assets URL and path
        /// keys. The shared "assets" prefix does not link their values.
        /// </summary>
        public const string StageData_AssetsVersionsUrl = "stage_data:assets_versions_url";
        public const string StageData_AssetsPath = "stage_data:assets_path";
        public const string StageData_AssetsVersionsPath = "stage_data:assets_versions_path";
        public const string StageData_FsAssetsUrl = "stage_data:fs_assets_url";
        public const string StageData_FsAssetsPath = "stage_data:fs_assets_path";
        /// <summary>
        /// Each path key from here down to explanation_city_video_path names one kind of content.
        /// None of them is built from another path or from the URL keys above.
        /// </summary>
        public const string StageData_VideoPath = "stage_data:video_path";
        public const string StageData_RawAssetsPath = "stage_data:raw_assets_path";
        public const string StageData_SplashScreenPath = "stage_data:splash_screen_path";
        public const string StageData_TriviaAssetsPath = "stage_data:trivia_assets_path";
        public const string StageData_QuestImagesPath = "stage_data:quest_images_path";
        public const string StageData_MetachallengeVideoPath = "stage_data:metachallenge_video_path";
        public const string StageData_ExplanationCityVideoPath = "stage_data:explanation_city_video_path";
        /// <summary>
        /// server_version and client_version_for_server below are two keys in the same section.
        /// Nothing here computes one from the other.
        /// </summary>
        public const string StageData_ServerVersion = "stage_data:server_version";
        public const string StageData_ClientVersionForServer = "stage_data:client_version_for_server";
        /// <summary>
        /// This value ends in "appId", in camelCase, unlike the snake_case of nearly every other
        /// segment. The identifier pattern does not produce it, so keep the string exactly as it
        /// stands.
        /// </summary>
        public const string StageData_FacebookAppId = "stage_data:facebook_appId";
        public const string StageData_FacebookNamespace = "stage_data:facebook_namespace";
        public const string StageData_FacebookFanPageBingoBlitz = "stage_data:facebook_fan_page_bingo_blitz";
        public const string StageData_FacebookClientToken = "stage_data:facebook_client_token";
        /// <summary>
        /// This flag is a key of its own, apart from the client token key above it. Setting the
        /// token does not set the flag, and setting the flag does not set the token.
        /// </summary>
        public const string StageData_UseFacebookToken = "stage_data:use_facebook_token";
        /// <summary>
        /// This value ends in "service_url", like event_streaming:service_url and gdpr:service_url
        /// further down. It is a different key, and only its stage_data prefix separates it from
        /// them.
        /// </summary>
        public const string StageData_InfraVideoAdsServiceUrl = "stage_data:infra_video_ads_service_url";
        
        // Config
        public const string Config_Version = "config:version";
        
        // Logging
        public const string Logging_SendDeviceLogTimeoutMs = "logging:send_device_log_timeout_ms";
        /// <summary>
        /// Flag keys in the logging section carry no unit suffix. The timeout key that opens the
        /// section ends in _ms.
        /// </summary>
        public const string Logging_WriteToEventstream = "logging:write_to_eventstream";
        public const string Logging_WritePreviousLogs = "logging:write_previous_logs";
        
        // Paypal
        public const string Paypal_IsProduction = "paypal:is_production";
        
        // Event streaming
        public const string EventStreaming_ServiceUrl = "event_streaming:service_url";
        /// <summary>
        /// enabled and sampling_enabled are independent keys. This file does not make sampling
        /// depend on the enabled flag.
        /// </summary>
        public const string EventStreaming_Enabled = "event_streaming:enabled";
        public const string EventStreaming_SamplingEnabled = "event_streaming:sampling_enabled";
        /// <summary>
        /// EventStreaming_CompressionMode, Ixtalor_Compression and Http_Compression are three separate
        /// keys in three sections. Changing one does not change the others.
        /// </summary>
        public const string EventStreaming_CompressionMode = "event_streaming:compression_mode";
        
        // Ixtalor
        public const string Ixtalor_Enabled = "ixtalor:enabled";
        public const string Ixtalor_Compression = "ixtalor:compression";
        public const string Ixtalor_MatchTicketPath = "ixtalor:match_ticket_path";
        public const string Ixtalor_SwitchDelayMs = "ixtalor:switch_delay_ms";
        /// <summary>
        /// The plural "delays_ms" suggests a list of delays rather than a single number. Keys 59
        /// and 60 follow the same naming, while the singular IxtalorMessaging_ReconnectRetryDelayMs
        /// below is a different key in a different section.
        /// </summary>
        public const string Ixtalor_SwitchRetryDelaysMs = "ixtalor:switch_retry_delays_ms";
        public const string Ixtalor_NoInternetCheckDelaysMs = "ixtalor:no_internet_check_delays_ms";
        public const string Ixtalor_ReconnectRetryDelaysMs = "ixtalor:reconnect_retry_delays_ms";
        /// <summary>
        /// This flag shares the "reconnect_retry" stem with reconnect_retry_delays_ms and the
        /// "no_internet" wording with no_internet_check_delays_ms. All three are still separate
        /// keys.
        /// </summary>
        public const string Ixtalor_ReconnectRetryOnlyWhenNoInternet = "ixtalor:reconnect_retry_only_when_no_internet";
        /// <summary>
        /// The acknowledge settings are a pair: a timeout whose key ends in _ms and a retry count
        /// named "retry_times". Neither key sets a bound on the other, and what a zero count means
        /// is decided by the code that reads it.
        /// </summary>
        public const string Ixtalor_ServerAcknowledgeTimeoutMs = "ixtalor:server_acknowledge_timeout_ms";
        public const string Ixtalor_ServerAcknowledgeRetryTimes = "ixtalor:server_acknowledge_retry_times";
        public const string Ixtalor_ServerHeartbeatTimeoutMs = "ixtalor:server_heartbeat_timeout_ms";
        public const string Ixtalor_HeartbeatTolerance = "ixtalor:heartbeat_tolerance";
        /// <summary>
        /// Ixtalor_HeartbeatTolerance and this loss tolerance count are distinct keys, and the count is
        /// kept apart from the server heartbeat timeout above. Together they set how many missed
        /// heartbeats are accepted.
        /// </summary>
        public const string Ixtalor_HeartbeatLossToleranceCount = "ixtalor:heartbeat_loss_tolerance_count";
        /// <summary>
        /// The client heartbeat interval is a separate key from server_heartbeat_timeout_ms. This
        /// file keeps no rule that the interval must be shorter than the timeout.
        /// </summary>
        public const string Ixtalor_ClientHeartbeatIntervalMs = "ixtalor:client_heartbeat_interval_ms";
        /// <summary>
        /// handling and timeout_ms share the "transparent_pause_resume" stem but are two keys. The
        /// first names a flag and the second a duration.
        /// </summary>
        public const string Ixtalor_TransparentPauseResumeHandling = "ixtalor:transparent_pause_resume_handling";
        public const string Ixtalor_TransparentPauseResumeTimeoutMs = "ixtalor:transparent_pause_resume_timeout_ms";
        public const string Ixtalor_PreserveSyncContext = "ixtalor:preserve_sync_context";
        public const string Ixtalor_WebSocketReceiveCancellationDelayMs = "ixtalor:web_socket_receive_cancellation_delay_ms";
        /// <summary>
        /// Unlike its neighbours, this key has no unit, count or flag wording in its text. Nothing
        /// shown here gives its allowed values.
        /// </summary>
        public const string Ixtalor_DeliveryStrategy = "ixtalor:delivery_strategy";
        /// <summary>
        /// auth_timeout_ms and auth_retries_count form another duration-plus-count pair, like the
        /// acknowledge keys above. Their count segment is worded "retries_count", not
        /// "retry_times", so a search for one wording misses the other.
        /// </summary>
        public const string Ixtalor_AuthTimeoutMs = "ixtalor:auth_timeout_ms";
        public const string Ixtalor_AuthRetriesCount = "ixtalor:auth_retries_count";
        
        // IxtalorMessaging
        public const string IxtalorMessaging_ReconnectRetryDelayMs = "ixtalor_messaging:reconnect_retry_delay_ms";
        /// <summary>
        /// ixtalor_messaging is its own first segment. Because the full string differs, its keys
        /// are not children of the ixtalor section even though the text starts the same way.
        /// </summary>
        public const string IxtalorMessaging_MatchingUrl = "ixtalor_messaging:matching_url";
        /// <summary>
        /// Ixtalor_MatchTicketPath and this key share the final segment "match_ticket_path" but sit in
        /// different sections. A lookup only matches on the full string, so they never collide.
        /// </summary>
        public const string IxtalorMessaging_MatchTicketPath = "ixtalor_messaging:match_ticket_path";
        
        // RoundFreezeDetector 
        public const string RoundFreezeDetector_ShowConnectionLostImmediately = "round_freeze_detector:show_connection_lost_immediately";
        
        // Http
        public const string Http_TlsCertErrorPolicy = "http:tls_cert_error_policy";
        public const string Http_Compression = "http:compression";
        /// <summary>
        /// This key names no unit, unlike the http keys below it that end in _ms. The unit is
        /// whatever the reading code assumes.
        /// </summary>
        public const string Http_Timeout = "http:timeout";
        /// <summary>
        /// The three interval keys from here down end in _ms and are independent of one another.
        /// </summary>
        public const string Http_MinimalWaitTimeBetweenInvalidRequestsMs = "http:minimal_wait_time_between_invalid_requests_ms";
        public const string Http_NetworkCheckIntervalMs = "http:network_check_interval_ms";
        public const string Http_ThrottleIntervalMs = "http:throttle_interval_ms";
        public const string Http_ParallelDownloading = "http:parallel_downloading";
        /// <summary>
        /// custom_headers here and static_data_cdn:custom_headers further down share their last
        /// segment but are separate keys. Filling one leaves the other unset.
        /// </summary>
        public const string Http_CustomTimeouts = "http:custom_timeouts";
        public const string Http_CustomHeaders = "http:custom_headers";
        
        // Communication
        public const string Communication_SecretHash = "communication:secret_hash";
        /// <summary>
        /// error_secret_hash is a separate key from secret_hash above it. Their names differ only
        /// by the "error_" prefix.
        /// </summary>
        public const string Communication_ErrorSecretHash = "communication:error_secret_hash";
        public const string Communication_Validate = "communication:validate";
        
        // ErrorReporter
        public const string ErrorReporter_LogMaxLength = "error_reporter:log_max_length";
        public const string ErrorReporter_LogServiceUrl = "error_reporter:log_service_url";
        /// <summary>
        /// This timeout ends in _in_seconds, while most timeouts in this file end in _ms. A value
        /// copied from an _ms key would therefore be read in a different unit.
        /// </summary>
        public const string ErrorReporter_LogHttpTimeoutInSeconds = "error_reporter:log_http_timeout_in_seconds";
        public const string ErrorReporter_ErrorsWithLogSending = "error_reporter:errors_with_log_sending";
        
        // Links
        public const string Links_Support = "links:support";
        /// <summary>
        /// Each links key stands alone. No base URL is shared among them, so changing one leaves
        /// the others as they were.
        /// </summary>
        public const string Links_Terms = "links:terms";
        public const string Links_PrivacyPolicy = "links:privacy_policy";
        public const string Links_RewardsRules = "links:rewards_rules";
        public const string Links_PaymentTerms = "links:payment_terms";

        
        //Map
        public const string Map_ScrollOffset = "map:scroll_offset";
        /// <summary>
        /// The map keys hold an offset, a preload setting and two flags. None of them carries a
        /// unit suffix.
        /// </summary>
        public const string Map_PreloadSections = "map:preload_sections";
        public const string Map_Animated = "map:animated";
        public const string Map_SlotsMapEnabled = "map:slots_map_enabled";
        
        // Session
        public const string Session_UpdateInterval = "session:update_interval";
        /// <summary>
        /// Both the identifier and the key spell this segment "acess", so a search for "access"
        /// finds neither. The string must stay as it is to go on naming the same key.
        /// </summary>
        public const string Session_AcessTokenUpdateInterval = "session:acess_token_update_interval";
        
        // RemoteAssets
        public const string RemoteAssets_AssetsTimeout = "remote_assets:assets_timeout";
        /// <summary>
        /// remote_assets has three timeout keys with no unit suffix: assets_timeout, http_timeout
        /// and read_timeout. They are separate from http:timeout. set_read_timeout is a flag of its
        /// own beside read_timeout.
        /// </summary>
        public const string RemoteAssets_HttpTimeout = "remote_assets:http_timeout";
        public const string RemoteAssets_SetReadTimeout = "remote_assets:set_read_timeout";
        public const string RemoteAssets_ReadTimeout = "remote_assets:read_timeout";
        public const string RemoteAssets_ChunkedDownload = "remote_assets:chunked_download";
        /// <summary>
        /// trackable_size_policy and default_size_policy share the "size_policy" ending but are two
        /// keys. This file shows no allowed values for either.
        /// </summary>
        public const string RemoteAssets_TrackableSizePolicy = "remote_assets:trackable_size_policy";
        public const string RemoteAssets_DefaultSizePolicy = "remote_assets:default_size_policy";
        public const string RemoteAssets_ForceCancelReadOnTokenCancel = "remote_assets:force_cancel_read_on_token_cancel";
        /// <summary>
        /// The two skip_ flags are separate keys, so setting one does not set the other.
        /// </summary>
        public const string RemoteAssets_SkipZipHeaderVerification = "remote_assets:skip_zip_header_verification";
        public const string RemoteAssets_SkipPackageExistVerification = "remote_assets:skip_package_exist_verification";
        /// <summary>
        /// Here the word order is "enabled_statistics", while other keys put "enabled" last. A
        /// search for "statistics_enabled" will miss this key.
        /// </summary>
        public const string RemoteAssets_EnabledStatistics = "remote_assets:enabled_statistics";
        public const string RemoteAssets_ExtractDefault = "remote_assets:extract_default";

        // External assets
        public const string ExternalAssetsAutomaticDownload_Enabled = "external_assets_automatic_download:enabled";
        /// <summary>
        /// This is the only key in external_assets_automatic_download that is not a flag, and its
        /// text ends in _ms.
        /// </summary>
        public const string ExternalAssetsAutomaticDownload_QueueIdleTimeoutMs = "external_assets_automatic_download:queue_idle_timeout_ms";

        // Lazy assets loading
        public const string LazyAssetsLoading_RetryCount = "lazy_assets_loading:retry_count";
        /// <summary>
        /// retry_count and retry_interval_ms form the count-plus-interval pattern that also appears
        /// in the slots, chef and pvp sections, each under its own key names.
        /// </summary>
        public const string LazyAssetsLoading_RetryIntervalMs = "lazy_assets_loading:retry_interval_ms";

        // Remote assets download toaster
        public const string RemoteAssetsDownloadToaster_Enabled = "remote_assets_download_toaster:enabled";
        /// <summary>
        /// buffer_time_ms and message are separate from the enabled flag above them. This file does
        /// not make either depend on that flag.
        /// </summary>
        public const string RemoteAssetsDownloadToaster_BufferTimeMs = "remote_assets_download_toaster:buffer_time_ms";
        public const string RemoteAssetsDownloadToaster_Message = "remote_assets_download_toaster:message";

        // Remote assets map update
        public const string RemoteAssetsMapUpdate_Enabled = "remote_assets_map_update:enabled";
        /// <summary>
        /// The add, update and remove processing flags are three keys under a section that has its
        /// own enabled flag. This file does not tie them to it.
        /// </summary>
        public const string RemoteAssetsMapUpdate_AddProcessingEnabled = "remote_assets_map_update:add_processing_enabled";
        public const string RemoteAssetsMapUpdate_UpdateProcessingEnabled = "remote_assets_map_update:update_processing_enabled";
        public const string RemoteAssetsMapUpdate_RemoveProcessingEnabled = "remote_assets_map_update:remove_processing_enabled";
        public const string RemoteAssetsMapUpdate_ForceDownloadMap = "remote_assets_map_update:force_download_map";
        /// <summary>
        /// This key and static_data_update:polling_interval_ms below end with the same words but
        /// sit in different sections.
        /// </summary>
        public const string RemoteAssetsMapUpdate_PollingIntervalMs = "remote_assets_map_update:polling_interval_ms";
        /// <summary>
        /// resource_error_count pairs with resource_error_interval_ms below it. This file only
        /// names the two keys and sets no relation between the count and the interval.
        /// </summary>
        public const string RemoteAssetsMapUpdate_ResourceErrorCount = "remote_assets_map_update:resource_error_count";
        public const string RemoteAssetsMapUpdate_ResourceErrorIntervalMs = "remote_assets_map_update:resource_error_interval_ms";
        public const string RemoteAssetsMapUpdate_UpdateWaitTimeoutMs = "remote_assets_map_update:update_wait_timeout_ms";

        // Static data update
        public const string StaticDataUpdate_Enabled = "static_data_update:enabled";
        /// <summary>
        /// This polling key ends in _ms, while dynamic_config_update:polling_interval_seconds
        /// further down ends in _seconds. The two sections use different units in their key text.
        /// </summary>
        public const string StaticDataUpdate_PollingIntervalMs = "static_data_update:polling_interval_ms";

        // Launch from cache
        public const string LaunchFromCache_RemoteAssetsMapFromCacheEnabled = "launch_from_cache:remote_assets_map_from_cache_enabled";
        /// <summary>
        /// Both launch_from_cache thresholds end in _sec. That is a third way of writing seconds,
        /// beside the _s and _seconds used elsewhere in this file.
        /// </summary>
        public const string LaunchFromCache_RemoteAssetsMapUpdateThresholdSec = "launch_from_cache:remote_assets_map_update_threshold_sec";
        public const string LaunchFromCache_StaticDataFromCacheEnabled = "launch_from_cache:static_data_from_cache_enabled";
        public const string LaunchFromCache_StaticDataUpdateThresholdSec = "launch_from_cache:static_data_update_threshold_sec";

        // StaticDataCdn
        public const string StaticDataCdn_Enabled = "static_data_cdn:enabled";
        /// <summary>
        /// static_data_cdn has its own url and custom_headers keys, apart from those in http.
        /// </summary>
        public const string StaticDataCdn_Url = "static_data_cdn:url";
        public const string StaticDataCdn_CustomHeaders = "static_data_cdn:custom_headers";
        
        // Facebook
        public const string Facebook_FriendsLimit = "facebook:friends_limit";
        /// <summary>
        /// Width and height have three segments, with "feedpost_image_size" between the section and
        /// the last part. The identifier marks that middle segment with an extra underscore.
        /// </summary>
        public const string Facebook_FeedpostImageSize_Width = "facebook:feedpost_image_size:width";
        public const string Facebook_FeedpostImageSize_Height = "facebook:feedpost_image_size:height";
        public const string Facebook_ApiVersion = "facebook:api_version";
        public const string Facebook_PermissionsFallbackEnabled = "facebook:permissions_fallback_enabled";
        public const string Facebook_PermissionsStandard = "facebook:permissions_standard";
        public const string Facebook_PermissionsAlternative = "facebook:permissions_alternative";
        public const string Facebook_EnableNativeLogs = "facebook:enable_native_logs";
        /// <summary>
        /// The limited_login keys add a third segment. permissions_limited below is a different key
        /// from permissions_standard and permissions_alternative, which sit directly under the
        /// section.
        /// </summary>
        public const string Facebook_LimitedLogin_Supports = "facebook:limited_login:supports";
        public const string Facebook_LimitedLogin_UseStandardWhileLimitedIntervalMs = "facebook:limited_login:use_standard_while_limited_interval_ms";
        public const string Facebook_LimitedLogin_PermissionsLimited = "facebook:limited_login:permissions_limited";

        
        //FriendsCenter
        public const string FriendsCenter_MinLevelToShowNewLabel = "friends_center:min_level_to_show_new_label";
        /// <summary>
        /// The two min_ keys hold different quantities, a level and a number of seconds, going by
        /// their text. The cooldown key below ends in _ms.
        /// </summary>
        public const string FriendsCenter_MinSecondsBeforeRoundToShowNewLabel = "friends_center:min_seconds_before_round_to_show_new_label";
        public const string FriendsCenter_RoomCooldownOnFriendRequestMs = "friends_center:room_cooldown_on_friend_request_ms";
        
        //AppsFlyer
        public const string AppsFlyer_Enabled = "apps_flyer:enabled";
        /// <summary>
        /// The section text is "apps_flyer", with the words split. It holds a key value, an enabled
        /// flag and an ad tracking flag.
        /// </summary>
        public const string AppsFlyer_Key = "apps_flyer:key";
        public const string AppsFlyer_DisableAdTracking = "apps_flyer:disable_ad_tracking";

        // Game
        public const string Game_IsDailyTournamentEnabled = "game:is_daily_tournament_enabled";
        /// <summary>
        /// Only the daily tournament has an enabled flag in this section. The two city id keys are
        /// separate and set nothing for each other.
        /// </summary>
        public const string Game_DailyTournamentCityId = "game:daily_tournament_city_id";
        public const string Game_HighstakesTournamentCityId = "game:highstakes_tournament_city_id";
        public const string Game_DynamicSplashScreenEnabled = "game:dynamic_splash_screen_enabled";
        public const string Game_VideoPopupEnabled = "game:video_popup_enabled";
        public const string Game_VideoPopupScreenOnEnabled = "game:video_popup_screen_on_enabled";
        public const string Game_NewRoundProcessingEnabled = "game:new_round_processing_enabled";
        public const string Game_LootInformationEnabled = "game:loot_information_enabled";
        public const string Game_GamePauseSafeBehaviorEnabled = "game:game_pause_safe_behavior_enabled";
        public const string Game_VideoInvalidateOnGamePause = "game:video_invalidate_on_game_pause";
        public const string Game_OpenChefInsteadOfMap = "game:open_chef_instead_of_map";
        public const string Game_SupportedVersion = "game:supported_version";
        public const string Game_LaunchWithScreenActive = "game:launch_with_screen_active";
        public const string Game_PreliminaryAuthenticationEnabled = "game:preliminary_authentication_enabled";
        public const string Game_StoreStaticDataAsBinaryFormat = "game:store_static_data_as_binary_format";
        public const string Game_EarlyStaticDataUpdateEnabled = "game:early_static_data_update_enabled";
        /// <summary>
        /// This is a count key. No bound on it is set here.
        /// </summary>
        public const string Game_RequestServerValidationFailureAttemptCount = "game:request_server_validation_failure_attempt_count";

        // Bingo game
        public const string BingoGame_PowerUpsCurrencyMultiplier = "bingo_game:power_ups_currency_multiplier";
        /// <summary>
        /// The quest and boost badge timeouts end in _ms and are separate keys, so tuning one
        /// leaves the other unchanged.
        /// </summary>
        public const string BingoGame_QuestBadgesTimeoutMs = "bingo_game:quest_badges_timeout_ms";
        public const string BingoGame_BoostBadgesTimeoutMs = "bingo_game:boost_badges_timeout_ms";
        public const string BingoGame_PowerUpChargeDurationMs = "bingo_game:power_up_charge_duration_ms";
        public const string BingoGame_PowerUpSuperChargerCooldownDurationMs = "bingo_game:power_up_super_charger_cooldown_duration_ms";
        /// <summary>
        /// The "sfs" segment is kept as written. This delay is in milliseconds, like the Ixtalor
        /// delays, but it is a separate key.
        /// </summary>
        public const string BingoGame_SfsReconnectDelayMs = "bingo_game:sfs_reconnect_delay_ms";
        public const string BingoGame_CatchToCollectPerBffModeActive = "bingo_game:catch_to_collect_per_bff_mode_active";
        public const string BingoGame_EnableBadBingoEventStreamLogging = "bingo_game:enable_bad_bingo_event_stream_logging";
        public const string BingoGame_HammerIndicatorsBarActive = "bingo_game:hammer_indicators_bar_active";
        public const string BingoGame_SummarySharingEnabled = "bingo_game:summary_sharing_enabled";
        /// <summary>
        /// This value is a coefficient, not a duration, and its key has no unit suffix.
        /// </summary>
        public const string BingoGame_SummaryFastForwardCoefficient = "bingo_game:summary_fast_forward_coefficient";
        public const string BingoGame_HardRoundStatesBehaviorActive = "bingo_game:hard_round_states_behavior_active";
        public const string BingoGame_HardUserStatesBehaviorActive = "bingo_game:hard_user_states_behavior_active";
        public const string BingoGame_ReceiveRewardsTimeoutMs = "bingo_game:receive_rewards_timeout_ms";

        // Bingo patterns
        public const string BingoPattens_MaxPatternsPerPage = "bingo_pattens:max_patterns_per_page";
        /// <summary>
        /// The minimum and maximum delays are independent keys. Nothing here keeps the minimum at
        /// or below the maximum, so a min of 500 and a max of 200 would pass through this file
        /// unchanged. The section text is "bingo_pattens" in both the identifier and the key.
        /// </summary>
        public const string BingoPattens_ShowPatternMinDelayMs = "bingo_pattens:show_pattern_min_delay_ms";
        public const string BingoPattens_ShowPatternMaxDelayMs = "bingo_pattens:show_pattern_max_delay_ms";
        
        // City events
        public const string CityEvents_MaxShowEvents = "city_events:max_show_events";
        /// <summary>
        /// max_show_events_bff is a limit of its own and does not fall back on max_show_events.
        /// </summary>
        public const string CityEvents_MaxShowEventsBff = "city_events:max_show_events_bff";

        // Featured features
        public const string FeaturedSystem_Assets = "featured_system:assets";
        public const string FeaturedSystem_ProductAssets = "featured_system:product_assets";
        public const string FeaturedSystem_Marketing = "featured_system:marketing";
        /// <summary>
        /// ids and events sit under the middle segment ignore_features, so their full keys have
        /// three parts.
        /// </summary>
        public const string FeaturedSystem_IgnoreFeatures_Ids = "featured_system:ignore_features:ids";
        public const string FeaturedSystem_IgnoreFeatures_Events = "featured_system:ignore_features:events";
        public const string FeaturedSystem_IsFeatureCheckUpdateEnabled = "featured_system:is_feature_check_update_enabled";
        public const string FeaturedSystem_EstimatedCancellationDelayMs = "featured_system:estimated_cancellation_delay_ms";
        public const string FeaturedSystem_PreloadingEnabled = "featured_system:preloading_enabled";

        // Tutorial
        public const string Tutorial_StartBingoCityId = "tutorial:start_bingo_city_id";
        /// <summary>
        /// The tutorial keys hold a city id and two map sections. Each is read as its own key.
        /// </summary>
        public const string Tutorial_StartBingoMapSection = "tutorial:start_bingo_map_section";
        public const string Tutorial_StartSlotsMapSection = "tutorial:start_slots_map_section";
        
        // Temporary
        public const string Temporary_AvailableSlotsIds = "temporary:available_slots_ids";
        /// <summary>
        /// The keys in the temporary section follow the same section:name form as every other
        /// section.
        /// </summary>
        public const string Temporary_CitiesWithForceUpdate = "temporary:cities_with_force_update";
        public const string Temporary_SendShareWithFriendsInstrumentation = "temporary:send_share_with_friends_instrumentation";
        public const string Temporary_IgnoreTrsStatusInDailybonus = "temporary:ignore_trs_status_in_dailybonus";
        public const string Temporary_ScreenIsAlwaysOn = "temporary:screen_is_always_on";

        // City
        public const string City_TimeLimitedCityMaxDays = "city:time_limited_city_max_days";
        
        // Slots
        public const string Slots_SpinTimeoutMs = "slots:spin_timeout_ms";
        /// <summary>
        /// The spin, event and machine timeouts each end in _ms and are set separately.
        /// </summary>
        public const string Slots_EventTimeoutMs = "slots:event_timeout_ms";
        public const string Slots_MachineTimeoutMs = "slots:machine_timeout_ms";
        /// <summary>
        /// retry_enabled, retry_count and retry_interval_ms form a flag, a count and an interval.
        /// This file does not make the count or interval depend on the flag.
        /// </summary>
        public const string Slots_MessagingRetryEnabled = "slots:messaging_retry_enabled";
        public const string Slots_MessagingRetryCount = "slots:messaging_retry_count";
        public const string Slots_MessagingRetryIntervalMs = "slots:messaging_retry_interval_ms";

        // Featured docks
        public const string FeaturedDocks_SeasonalTabId = "featured_docks:seasonal_tab_id";
        public const string FeaturedDocks_BonusTabId = "featured_docks:bonus_tab_id";

        // GiftCenter
        public const string GiftCenter_SelectLimit = "gift_center:select_limit";

        // LocalNotifications
        public const string LocalNotifications_DailyBonusNotificationId = "local_notifications:daily_bonus_notification_id";
        /// <summary>
        /// The daily bonus and we_miss_you notification ids are two separate keys in the same
        /// section.
        /// </summary>
        public const string LocalNotifications_WeMissYouNotificationId = "local_notifications:we_miss_you_notification_id";

        // Notifications
        public const string Notifications_PushToken = "notifications:push_token";
        
        // Boosts
        public const string Boosts_GlobalBoostCriticalSeconds = "boosts:global_boost_critical_seconds";

        // CityTicket
        public const string CityTicket_NoRedirect = "city_ticket:no_redirect";

        // CreditsConverter
        public const string CreditsConverter_ConversionRate = "credits_converter:conversion_rate";
        /// <summary>
        /// The conversion rate, repeats per second and acceleration are three keys, and only
        /// repeats_per_second names a time unit.
        /// </summary>
        public const string CreditsConverter_RepeatsPerSecond = "credits_converter:repeats_per_second";
        public const string CreditsConverter_IncrementAcceleration = "credits_converter:increment_acceleration";

        // Tournaments
        public const string Tournaments_UpdateIntervalSeconds = "tournaments:update_interval_seconds";
        /// <summary>
        /// The tournaments timing keys end in _seconds, unlike the many timing keys in this file
        /// that end in _ms.
        /// </summary>
        public const string Tournaments_ClosingTimeBufferSeconds = "tournaments:closing_time_buffer_seconds";
        public const string Tournaments_InitialRounds = "tournaments:initial_rounds";
        public const string Tournaments_FreeEliteRounds = "tournaments:free_elite_rounds";

        // Spinner
        public const string Spinner_FadeinDurationMs = "spinner:fadein_duration_ms";
        /// <summary>
        /// Each spinner step has a duration key ending in _ms and an interpolate_func key. fadein
        /// and spinner_appear each have one key of both kinds.
        /// </summary>
        public const string Spinner_FadeinInterpolateFunc = "spinner:fadein_interpolate_func";
        public const string Spinner_SpinnerAppearDurationMs = "spinner:spinner_appear_duration_ms";
        public const string Spinner_SpinnerAppearInterpolateFunc = "spinner:spinner_appear_interpolate_func";

        // OneReward
        public const string OneReward_Enabled = "one_reward:enabled";
        /// <summary>
        /// The one_reward timeout and interval both end in _seconds.
        /// </summary>
        public const string OneReward_UpdateTimeoutSeconds = "one_reward:update_timeout_seconds";
        public const string OneReward_UpdateIntervalSeconds = "one_reward:update_interval_seconds";

        // Gdpr
        public const string Gdpr_Enabled = "gdpr:enabled";
        public const string Gdpr_ServiceUrl = "gdpr:service_url";
        /// <summary>
        /// Like http:timeout and age_gate:timeout, this key names no unit.
        /// </summary>
        public const string Gdpr_Timeout = "gdpr:timeout";

        // OneConnect
        public const string OneConnect_ClientId = "one_connect:client_id";
        public const string OneConnect_Enabled = "one_connect:enabled";
        public const string OneConnect_BaseUrl = "one_connect:base_url";
        public const string OneConnect_RefreshTokenUrl = "one_connect:refresh_token_url";
        
        // Market
        public const string Market_AppstoreUrl = "market:appstore_url";
        public const string Market_AppstoreId = "market:appstore_id";

        // DailyDonus
        public const string DailyDonus_InstrumentationLogOn = "daily_donus:instrumentation_log_on";
        /// <summary>
        /// The section text is "daily_donus" in both the identifier and the key, and lookups use
        /// the string as written.
        /// </summary>
        public const string DailyDonus_MaxLevelToShowNextBonusBoost = "daily_donus:max_level_to_show_next_bonus_boost";

        // Piggy
        public const string Piggy_Enabled = "piggy:enabled";
        /// <summary>
        /// disabled_in_cities is separate from the enabled flag above. This file does not combine
        /// the two.
        /// </summary>
        public const string Piggy_DisabledInCities = "piggy:disabled_in_cities";
        public const string Piggy_ActiveNotificationsCount = "piggy:active_notifications_count";
        public const string Piggy_MaxedNotificationsCount = "piggy:maxed_notifications_count";
        public const string Piggy_MobileTooltipTimeoutMs = "piggy:mobile_tooltip_timeout_ms";
        /// <summary>
        /// On mobile the key is a single timeout ending in _ms. Off mobile it is the plural
        /// delays_ms, a different key with a different ending.
        /// </summary>
        public const string Piggy_NonMobileTooltipDelaysMs = "piggy:non_mobile_tooltip_delays_ms";
        public const string Piggy_BffTooltipShowingCount = "piggy:bff_tooltip_showing_count";
        public const string Piggy_StatusTooltipShowingCount = "piggy:status_tooltip_showing_count";
        
        // Check last commit
        public const string CheckLastCommit_User = "check_last_commit:user";
        public const string CheckLastCommit_Password = "check_last_commit:password";
        public const string CheckLastCommit_Url = "check_last_commit:url";

        // Payments
        public const string Payments_RecoveryDependsOnSdk = "payments:recovery_depends_on_sdk";
        public const string Payments_UseStorePrice = "payments:use_store_price";
        /// <summary>
        /// This is the only key in the file whose text ends in _minutes.
        /// </summary>
        public const string Payments_RecoverablePeriodMinutes = "payments:recoverable_period_minutes";
        public const string Payments_ServiceInitializeTimeoutMs = "payments:service_initialize_timeout_ms";
        public const string Payments_ProvideAppleApplicationUsername = "payments:provide_apple_application_username";
        /// <summary>
        /// This key holds an OS version threshold. Its value format is not shown here.
        /// </summary>
        public const string Payments_OsVersionBeforeWhichToUseSubscriptionFallback = "payments:os_version_before_which_to_use_subscription_fallback";
        public const string Payments_ReportFailedPayments = "payments:report_failed_payments";
        public const string Payments_UseNewPaymentFlow = "payments:use_new_payment_flow";
        public const string Payments_SendPaymentsDiagnosticsInfo = "payments:send_payments_diagnostics_info";
        public const string Payments_NewPendingPurchaseProcessingEnabled = "payments:new_pending_purchase_processing_enabled";
        public const string Payments_CustomFailedPaymentsPopups = "payments:custom_failed_payments_popups";

        // Store
        public const string Store_ChestInfoTooltipTimeoutMs = "store:chest_info_tooltip_timeout_ms";

        // AgeGate
        public const string AgeGate_Enabled = "age_gate:enabled";
        /// <summary>
        /// min_age_years ends in _years, the timeout below names no unit, and consecutive_tries is
        /// a count.
        /// </summary>
        public const string AgeGate_MinAgeYears = "age_gate:min_age_years";
        public const string AgeGate_AgeValidationErrorMessage = "age_gate:age_validation_error_message";
        public const string AgeGate_BanMessage = "age_gate:ban_message";
        public const string AgeGate_Timeout = "age_gate:timeout";
        public const string AgeGate_ConsecutiveTries = "age_gate:consecutive_tries";

        //Stars
        public const string Stars_FtueCityId = "stars:ftue_city_id";
        public const string Stars_WidgetRotationRateMs = "stars:widget_rotation_rate_ms";
        public const string Stars_LegacyCollectionTiersCompletionCheck = "stars:legacy_collection_tiers_completion_check";

        /// <summary>
        /// These two keys have no heading comment above them but still use their own first segment,
        /// "map_milestones".
        /// </summary>
        public const string MapMilestones_ExtendedDailyCreditsInfo = "map_milestones:extended_daily_credits_info";
        public const string MapMilestones_RewardTypeDisplaySequence = "map_milestones:reward_type_display_sequence";

        // Quest
        public const string QuestFlow_NeedCleanupQuestsByEachResponse = "quest_flow:need_cleanup_quests_by_each_response";

        // Player tournament
        public const string PlayerTournament_Enabled = "player_tournament:enabled";

        // Invite
        public const string Invites_PopupTitle = "invites:popup_title";
        /// <summary>
        /// popup_title, subject and text are three separate keys, and the enabled flag that follows
        /// is a fourth.
        /// </summary>
        public const string Invites_Subject = "invites:subject";
        public const string Invites_Text = "invites:text";
        public const string Invites_Enabled = "invites:enabled";

        // FreezeMonitor
        public const string FreezeMonitor_Enabled = "freeze_monitor:enabled";
        /// <summary>
        /// freeze_monitor holds an enabled flag, a recreate_ticker flag and four durations ending
        /// in _ms.
        /// </summary>
        public const string FreezeMonitor_RecreateTicker = "freeze_monitor:recreate_ticker";
        public const string FreezeMonitor_IntervalMs = "freeze_monitor:interval_ms";
        public const string FreezeMonitor_CreateCardsTimeoutMs = "freeze_monitor:create_cards_timeout_ms";
        public const string FreezeMonitor_BingoBallGameTimerIntervalMs = "freeze_monitor:bingo_ball_game_timer_interval_ms";
        public const string FreezeMonitor_RoundConfigReceiveTimeoutMs = "freeze_monitor:round_config_receive_timeout_ms";

        // Appboy 
        public const string Appboy_ApiKey = "appboy:api_key";
        public const string Appboy_FirebaseSenderId = "appboy:firebase_sender_id";

        // AppSee
        public const string AppSee_Enabled = "app_see:enabled";
        public const string AppSee_ApiKey = "app_see:api_key";

        // ScreenTracker
        public const string ScreenTracker_Enabled = "screen_tracker:enabled";

        // AkamaiDiagnostics
        public const string AkamaiDiagnostics_Enabled = "akamai_diagnostics:enabled";
        /// <summary>
        /// Beside its enabled flag, akamai_diagnostics holds a headers setting and a URL. Each is a
        /// key of its own.
        /// </summary>
        public const string AkamaiDiagnostics_RequestPragmaHeaders = "akamai_diagnostics:request_pragma_headers";
        public const string AkamaiDiagnostics_InfoServerUrl = "akamai_diagnostics:info_server_url";

        // IdentityVerification
        public const string IdentityVerification_Enabled = "identity_verification:enabled";

        // LinkTracker
        public const string LinkTracker_DefaultInviteFriendsLink = "link_tracker:default_invite_friends_link";
        public const string LinkTracker_Enabled = "link_tracker:enabled";

        // Advertisement
        public const string Advertisement_AppId = "advertisement:app_id";
        public const string Advertisement_RewardingMessagesWaitingTimeMs = "advertisement:rewarding_messages_waiting_time_ms";

        // Zuul
        public const string Zuul_BaseUrl = "zuul:base_url";
        /// <summary>
        /// This flag and base_url are both in the zuul section. zuul_services below is a different
        /// first segment.
        /// </summary>
        public const string Zuul_UserSessionAsQueryParams = "zuul:user_session_as_query_params";

        // ZuulServices
        public const string ZuulServices_FriendsPointsService_Enabled = "zuul_services:friends_points_service:enabled";

        // AppUpdate
        public const string AppUpdate_ConfigUrl = "app_update:config_url";
        /// <summary>
        /// app_update:stage_name is a separate key from stage_data:name at the top of the file. The
        /// shared word "stage" does not link them.
        /// </summary>
        public const string AppUpdate_StageName = "app_update:stage_name";
        
        // Chef
        public const string Chef_LeaderBoard_RequestRetryCount = "chef:leader_board:request_retry_count";
        /// <summary>
        /// The leader_board keys have three segments. They group a retry count and interval with
        /// three flags about response checking and inconsistent data.
        /// </summary>
        public const string Chef_LeaderBoard_RequestRetryIntervalMs = "chef:leader_board:request_retry_interval_ms";
        public const string Chef_LeaderBoard_ValidateResponseChefPoints = "chef:leader_board:validate_response_chef_points";
        public const string Chef_LeaderBoard_ReportInconsistentDataError = "chef:leader_board:report_inconsistent_data_error";
        public const string Chef_LeaderBoard_CorrectInconsistentData = "chef:leader_board:correct_inconsistent_data";
        
        /// <summary>
        /// web_image_loader is a middle segment holding a single key.
        /// </summary>
        public const string Chef_WebImageLoader_ConnectionKeepAlive = "chef:web_image_loader:connection_keep_alive";
        
        /// <summary>
        /// The shuffles group has a retry flag and an interval but no count key, unlike
        /// leader_board above.
        /// </summary>
        public const string Chef_Shuffles_RequestRetryEnabled = "chef:shuffles:request_retry_enabled";
        public const string Chef_Shuffles_RequestRetryIntervalMs = "chef:shuffles:request_retry_interval_ms";
        public const string Chef_Shuffles_ReportErrorsOnRetry = "chef:shuffles:report_errors_on_retry";
        
        public const string Chef_IngredientsGifting_FriendsListPageSize = "chef:ingredients_gifting:friends_list_page_size";

        // AnrReporting
        public const string AnrReporting_Enabled = "anr_reporting:enabled";
        /// <summary>
        /// The anr_reporting keys mix flags with a wait time ending in _ms and a maximum symbol
        /// count.
        /// </summary>
        public const string AnrReporting_UseDaemonThread = "anr_reporting:use_daemon_thread";
        public const string AnrReporting_TimeToWaitMs = "anr_reporting:time_to_wait_ms";
        public const string AnrReporting_ShouldReportFromBackgroundThread = "anr_reporting:should_report_from_background_thread";
        public const string AnrReporting_ShouldReportClientLogsSeparately = "anr_reporting:should_report_client_logs_separately";
        /// <summary>
        /// should_attach_client_logs_to_anr and should_report_client_logs_separately above are two
        /// independent flags. Both may be set at once.
        /// </summary>
        public const string AnrReporting_ShouldAttachClientLogsToAnr = "anr_reporting:should_attach_client_logs_to_anr";
        public const string AnrReporting_AttachedClientLogsMaxSymbolsCount = "anr_reporting:attached_client_logs_max_symbols_count";

        // CrashReporting
        public const string CrashReporting_ServiceUrl = "crash_reporting:service_url";
        /// <summary>
        /// handle_unmanaged_crashes, send_retry_count and report_to_event_stream are separate from
        /// service_url. Only the retry key is a count.
        /// </summary>
        public const string CrashReporting_HandleUnmanagedCrashes = "crash_reporting:handle_unmanaged_crashes";
        public const string CrashReporting_SendRetryCount = "crash_reporting:send_retry_count";
        public const string CrashReporting_ReportToEventStream = "crash_reporting:report_to_event_stream";
        
        // VipChat
        public const string VipChat_GatewayEnabled = "vip_chat:gateway_enabled";
        /// <summary>
        /// The vip_chat section holds four address keys (base_url, host_url, file_upload_host and
        /// web_socket_host) plus a studio id and a color.
        /// </summary>
        public const string VipChat_BaseUrl = "vip_chat:base_url";
        public const string VipChat_HostUrl = "vip_chat:host_url";
        public const string VipChat_FileUploadHost = "vip_chat:file_upload_host";
        public const string VipChat_WebSocketHost = "vip_chat:web_socket_host";
        public const string VipChat_StudioId = "vip_chat:studio_id";
        public const string VipChat_ActivationBackgroundColor = "vip_chat:activation_background_color";

        // Framerate monitor
        public const string FramerateMonitoring_Enabled = "framerate_monitoring:enabled";
        /// <summary>
        /// drop_percent is a percentage, detection_interval_ms a duration, and the two count keys
        /// below are counts.
        /// </summary>
        public const string FramerateMonitoring_DropPercent = "framerate_monitoring:drop_percent";
        public const string FramerateMonitoring_DetectionIntervalMs = "framerate_monitoring:detection_interval_ms";
        public const string FramerateMonitoring_AssetsCount = "framerate_monitoring:assets_count";
        public const string FramerateMonitoring_ControllersCount = "framerate_monitoring:controllers_count";

        // Framerate instrumentation
        public const string FramerateInstrumentation_Enabled = "framerate_instrumentation:enabled";
        public const string FramerateInstrumentation_IntervalMs = "framerate_instrumentation:interval_ms";

        // LoadingMonitoring
        public const string LoadingMonitoring_Enabled = "loading_monitoring:enabled";
        /// <summary>
        /// loading_monitoring and features_loading_monitoring below use parallel key names such as
        /// send_separate_loading_events. They are still different keys in different sections.
        /// </summary>
        public const string LoadingMonitoring_SendSeparateLoadingEvents = "loading_monitoring:send_separate_loading_events";
        public const string LoadingMonitoring_SendTotalReport = "loading_monitoring:send_total_report";
        public const string LoadingMonitoring_TotalReportThresholdMs = "loading_monitoring:total_report_threshold_ms";
        public const string LoadingMonitoring_MonitoredResponsesDeserialization = "loading_monitoring:monitored_responses_deserialization";
        public const string LoadingMonitoring_MonitoredControllers = "loading_monitoring:monitored_controllers";
        public const string LoadingMonitoring_MonitoredTaskGraphs = "loading_monitoring:monitored_task_graphs";
        public const string LoadingMonitoring_TaskNodeThresholdMs = "loading_monitoring:task_node_threshold_ms";
        public const string LoadingMonitoring_SeparateLoadingEventsCategories = "loading_monitoring:separate_loading_events_categories";
        public const string LoadingMonitoring_FirstFrameMonitorEnabled = "loading_monitoring:first_frame_monitor_enabled";

        // Features loading
        public const string FeaturesLoadingMonitoring_Enabled = "features_loading_monitoring:enabled";
        /// <summary>
        /// These keys mirror those in loading_monitoring, but this section has ignored_controllers
        /// and operation_threshold_ms where the other has monitored lists and thresholds.
        /// </summary>
        public const string FeaturesLoadingMonitoring_SendSeparateLoadingEvents = "features_loading_monitoring:send_separate_loading_events";
        public const string FeaturesLoadingMonitoring_SendTotalReport = "features_loading_monitoring:send_total_report";
        public const string FeaturesLoadingMonitoring_IgnoredControllers = "features_loading_monitoring:ignored_controllers";
        public const string FeaturesLoadingMonitoring_OperationThresholdMs = "features_loading_monitoring:operation_threshold_ms";
        public const string FeaturesLoadingMonitoring_SeparateLoadingEventsCategories = "features_loading_monitoring:separate_loading_events_categories";

        // Bsn Notifications
        public const string BsnNotifications_DurationS = "bsn_notifications:duration_s";
        /// <summary>
        /// Here and in nfc_playing_friends_notifications the segment is
        /// "disbale_before_round_countdown_s". The teams section uses "disable_", so a search for
        /// one spelling finds only some of them.
        /// </summary>
        public const string BsnNotifications_DisbaleBeforeRoundCountdownS = "bsn_notifications:disbale_before_round_countdown_s";
        
        // Ftue
        public const string Ftue_ScriptedRoundCityId = "ftue:scripted_round_city_id";
        public const string Ftue_BcsTutorialCityId = "ftue:bcs_tutorial_city_id";
        /// <summary>
        /// This value uses camelCase, "standaloneRoundEnabled", while its neighbours are
        /// snake_case. The identifier pattern does not produce it, so keep the string exactly as it
        /// stands.
        /// </summary>
        public const string Ftue_StandaloneRoundEnabled = "ftue:standaloneRoundEnabled";
        public const string Ftue_StandaloneSupportedLoginModes = "ftue:standalone_supported_login_modes";
        
        // ChooseYourReward
        public const string ChooseYourReward_Select_RequestRetryTimes = "choose_your_reward:select:request_retry_times";
        /// <summary>
        /// select is a middle segment. Its retry count is worded "retry_times" and its delay ends
        /// in _ms.
        /// </summary>
        public const string ChooseYourReward_Select_RequestRetryDelayMs = "choose_your_reward:select:request_retry_delay_ms";
        
        // LoginService
        public const string LoginService_Enabled = "login_service:enabled";
        /// <summary>
        /// silent_mode_enabled and login_attempts are separate from the enabled flag above them.
        /// </summary>
        public const string LoginService_SilentModeEnabled = "login_service:silent_mode_enabled";
        public const string LoginService_LoginAttempts = "login_service:login_attempts";
        
        // AppleSignIn
        public const string AppleSignIn_Enabled = "apple_sign_in:enabled";
        /// <summary>
        /// retry_message holds text, while redirect_url and complete_url are two distinct URL keys.
        /// </summary>
        public const string AppleSignIn_RetryMessage = "apple_sign_in:retry_message";
        public const string AppleSignIn_RedirectUrl = "apple_sign_in:redirect_url";
        public const string AppleSignIn_CompleteUrl = "apple_sign_in:complete_url";

        // LoginView
        public const string LoginView_Enabled = "login_view:enabled";
        /// <summary>
        /// mode_popup_enabled is a flag of its own beside login_view:enabled.
        /// </summary>
        public const string LoginView_ModePopupEnabled = "login_view:mode_popup_enabled";
        
        // New friends center
        public const string NewFriendsCenter_FriendsPreloadBatchSize = "new_friends_center:friends_preload_batch_size";
        public const string NewFriendsCenter_UpdateOnlineFriendsCountdownMs = "new_friends_center:update_online_friends_countdown_ms";
        
        // Debug notifications
        public const string DebugNotification_Enabled = "debug_notification:enabled";
        /// <summary>
        /// highlighted_error_threshold and exclude_errors_list are read separately from the enabled
        /// flag.
        /// </summary>
        public const string DebugNotification_HighlightedErrorThreshold = "debug_notification:highlighted_error_threshold";
        public const string DebugNotification_ExcludeErrorsList = "debug_notification:exclude_errors_list";

        /// <summary>
        /// These two idfa keys have no heading comment above them but keep their own first segment.
        /// </summary>
        public const string Idfa_ReplaceWithIdForVendor = "idfa:replace_with_id_for_vendor";
        public const string Idfa_RequestTrackingPermission = "idfa:request_tracking_permission";

        public const string UserActivity_ActivitySendIntervalMs = "user_activity:activity_send_interval_ms";

        // Pvp
        public const string Pvp_FakeRoundEnabled = "pvp:fake_round_enabled";
        /// <summary>
        /// The pvp retry keys hold a flag, a count and a delay ending in _ms. They are set
        /// independently.
        /// </summary>
        public const string Pvp_ReportErrorsOnProcessDuelResultsRetry = "pvp:report_errors_on_process_duel_results_retry";
        public const string Pvp_ProcessDuelResultsRetryCount = "pvp:process_duel_results_retry_count";
        public const string Pvp_ProcessDuelResultsRetryDelayMs = "pvp:process_duel_results_retry_delay_ms";

        // Teams
        public const string Teams_PreloadBatchSize = "teams:preload_batch_size";
        public const string Teams_NotificationsDurationS = "teams:notifications_duration_s";
        public const string Teams_InvitesNotificationsDurationS = "teams:invites_notifications_duration_s";
        /// <summary>
        /// Teams spells this segment "disable_". The bsn and nfc notification sections use
        /// "disbale_", so the three keys differ in text.
        /// </summary>
        public const string Teams_DisableBeforeRoundCountdownS = "teams:disable_before_round_countdown_s";
        public const string Teams_DisableClaimButtonBeforeRoundCountdownS = "teams:disable_claim_button_before_round_countdown_s";
        
        // Dynamic config update
        public const string DynamicConfigUpdate_Enabled = "dynamic_config_update:enabled";
        /// <summary>
        /// This polling interval ends in _seconds, unlike static_data_update, whose polling key
        /// ends in _ms.
        /// </summary>
        public const string DynamicConfigUpdate_PollingIntervalSeconds = "dynamic_config_update:polling_interval_seconds";

        // Performance metrics
        public const string DevicePerformanceMetrics_Enabled = "device_performance_metrics:enabled";
        /// <summary>
        /// Four normalize factors, a measurements count and two maximum_time keys with no unit make
        /// up this section.
        /// </summary>
        public const string DevicePerformanceMetrics_MeasurementsCount = "device_performance_metrics:measurements_count";
        public const string DevicePerformanceMetrics_ResourcesNormalizeFactor = "device_performance_metrics:resources_normalize_factor";
        public const string DevicePerformanceMetrics_SectionsNormalizeFactor = "device_performance_metrics:sections_normalize_factor";
        public const string DevicePerformanceMetrics_ScopeNormalizeFactor = "device_performance_metrics:scope_normalize_factor";
        public const string DevicePerformanceMetrics_StaticdataNormalizeFactor = "device_performance_metrics:staticdata_normalize_factor";
        public const string DevicePerformanceMetrics_HighDeviceMaximumTime = "device_performance_metrics:high_device_maximum_time";
        public const string DevicePerformanceMetrics_MediumDeviceMaximumTime = "device_performance_metrics:medium_device_maximum_time";

        /// <summary>
        /// lobby holds a single key. lobby_gradual_ui below is a different first segment.
        /// </summary>
        public const string Lobby_BackgroundMusicEnabled = "lobby:background_music_enabled";

        // LobbyGradualUi
        public const string LobbyGradualUi_Enabled = "lobby_gradual_ui:enabled";
        /// <summary>
        /// The three gradual UI flags sit beside the section's own enabled flag. This file does not
        /// tie them to it.
        /// </summary>
        public const string LobbyGradualUi_FeaturedDockEnabled = "lobby_gradual_ui:featured_dock_enabled";
        public const string LobbyGradualUi_AlertSpotEnabled = "lobby_gradual_ui:alert_spot_enabled";
        public const string LobbyGradualUi_FriendCenterEnabled = "lobby_gradual_ui:friend_center_enabled";
        
        /// <summary>
        /// campaign_metrics holds a single enabled key and has no heading comment.
        /// </summary>
        public const string CampaignMetrics_Enabled = "campaign_metrics:enabled";

        // Styleui
        public const string Styleui_PreloadingEnabled = "styleui:preloading_enabled";

        // Nfc Playing notifications
        public const string NfcPlayingFriendsNotifications_DurationS = "nfc_playing_friends_notifications:duration_s";
        /// <summary>
        /// This section shares the "disbale_" spelling with bsn_notifications.
        /// countdown_after_notification_s below is a third key in seconds.
        /// </summary>
        public const string NfcPlayingFriendsNotifications_DisbaleBeforeRoundCountdownS = "nfc_playing_friends_notifications:disbale_before_round_countdown_s";
        public const string NfcPlayingFriendsNotifications_CountdownAfterNotificationS = "nfc_playing_friends_notifications:countdown_after_notification_s";

        /// <summary>
        /// This closing key, like Commit, has no colon and no section.
        /// </summary>
        public const string End = "end";
    }
}
