using System;
using IEvent = EventStream.Event;
using Events = System.Collections.Generic.KeyValuePair<string,object>;

namespace BB
{
    /// <summary>
    /// Static factory for every analytics event the game reports. Each method returns a new event
    /// whose name is a fixed string literal and whose values are key/value pairs under fixed keys.
    /// The event name and the keys are what reach the event stream, not the C# method or parameter
    /// names. Renaming a method is local to the code, but editing a literal changes what downstream
    /// consumers receive.
    /// </summary>
    public static class GeneratedEvents
    {

        /// <summary>
        /// A log message
        /// </summary>
        /// <param name="level">Log level</param>
        /// <param name="message">Log message</param>
        /// <returns>Event object for the "LOG" event</returns>
        public static IEvent LOG(string level, string message)
        {
            // Values are stored as object, so the string is kept by reference and a null level or
            // message becomes a null value under its key. Nothing here checks or replaces it.
            return new IEvent(
                "LOG",
                new[]
                {
                    new Events("level", level),
                    new Events("message", message)
                }
            );
        }


        /// <summary>
        /// An error received from gateway/transaction server
        /// </summary>
        /// <param name="code">Error code</param>
        /// <param name="message">Error message</param>
        /// <param name="logCategory">Error category</param>
        /// <param name="stacktrace">Stacktrace</param>
        /// <param name="deviceLogId">Device log id, part of API error response, to be used in new Telrania support</param>
        /// <param name="domainMessage">Error message</param>
        /// <returns>Event object for the "ERROR" event</returns>
        public static IEvent ERROR(int code, string message, string logCategory, string stacktrace, string deviceLogId, string domainMessage)
        {
            // The int code is boxed into the pair as an Int32. Changing the parameter type changes
            // the boxed type the stream receives under "code". Keys follow the parameter order;
            // nothing here depends on that order.
            return new IEvent(
                "ERROR",
                new[]
                {
                    new Events("code", code),
                    new Events("message", message),
                    new Events("log_category", logCategory),
                    new Events("stacktrace", stacktrace),
                    new Events("device_log_id", deviceLogId),
                    new Events("domain_message", domainMessage)
                }
            );
        }


        /// <summary>
        /// An error popup is shown to the user
        /// </summary>
        /// <param name="code">Error code</param>
        /// <param name="contactSupport">Shows whether the player is offered for support in this error message</param>
        /// <returns>Event object for the "ERROR_POPUP_SHOWN" event</returns>
        public static IEvent ERROR_POPUP_SHOWN(int code, bool contactSupport)
        {
            // Both values are value types and get boxed. contact_support is always present as true
            // or false, never omitted.
            return new IEvent(
                "ERROR_POPUP_SHOWN",
                new[]
                {
                    new Events("code", code),
                    new Events("contact_support", contactSupport)
                }
            );
        }


        /// <summary>
        /// Payment process completed
        /// </summary>
        /// <param name="statusCode">Last error code received from transaction server</param>
        /// <param name="transactionId">Unique transaction identifier</param>
        /// <param name="transactionStatus">Current status of the transaction</param>
        /// <param name="productSku">A unique identifier for the product</param>
        /// <param name="productId">Internal game cashier product identifier</param>
        /// <param name="featureId">Unique feature id</param>
        /// <param name="featureComponentId">Unique feature component id</param>
        /// <param name="cost">Cost of the product at the time of purchase</param>
        /// <param name="paymentVerifyStatus">Transaction server payment verification status</param>
        /// <param name="paymentError">Transaction server payment error code</param>
        /// <param name="paymentErrorDescription">Transaction server payment error description</param>
        /// <param name="paymentWarning">Transaction server payment warning code</param>
        /// <param name="paymentWarningDescription">Transaction server payment warning description</param>
        /// <param name="purchaseStatus">Transaction server purchase process status</param>
        /// <param name="purchaseError">Transaction server purchase process error code</param>
        /// <param name="purchaseErrorDescription">Transaction server purchase process error description</param>
        /// <returns>Event object for the "PAYMENT_INSTRUMENTATION" event</returns>
        public static IEvent PAYMENT_INSTRUMENTATION(int statusCode, string transactionId, string transactionStatus, string productSku, int productId, string featureId, string featureComponentId, string cost, string paymentVerifyStatus, string paymentError, string paymentErrorDescription, string paymentWarning, string paymentWarningDescription, string purchaseStatus, string purchaseError, string purchaseErrorDescription)
        {
            // Sixteen pairs built in parameter order. status_code and product_id go out as boxed
            // ints, while cost and every payment and purchase status field go out as strings
            // exactly as passed. Nothing here converts, parses or defaults them, so an empty or
            // null string is sent as-is.
            return new IEvent(
                "PAYMENT_INSTRUMENTATION",
                new[]
                {
                    new Events("status_code", statusCode),
                    new Events("transaction_id", transactionId),
                    new Events("transaction_status", transactionStatus),
                    new Events("product_sku", productSku),
                    new Events("product_id", productId),
                    new Events("feature_id", featureId),
                    new Events("feature_component_id", featureComponentId),
                    new Events("cost", cost),
                    new Events("payment_verify_status", paymentVerifyStatus),
                    new Events("payment_error", paymentError),
                    new Events("payment_error_description", paymentErrorDescription),
                    new Events("payment_warning", paymentWarning),
                    new Events("payment_warning_description", paymentWarningDescription),
                    new Events("purchase_status", purchaseStatus),
                    new Events("purchase_error", purchaseError),
                    new Events("purchase_error_description", purchaseErrorDescription)
                }
            );
        }

        /// <summary>
        /// Purchase completed popup shown
        /// </summary>
        /// <param name="source">Source of the purchase</param>
        /// <returns>Event object for the "PURCHASE_COMPLETED_POPUP" event</returns>
        public static IEvent PURCHASE_COMPLETED_POPUP(string source)
        {
            // The source string is forwarded verbatim under "source"; no set of allowed values is
            // enforced here.
            return new IEvent(
                "PURCHASE_COMPLETED_POPUP",
                new[]
                {
                    new Events("source", source)
                }
            );
        }

        /// <summary>
        /// Failed purchase event
        /// </summary>
        /// <returns>Event object for the "PAYMENT_FAILED" event</returns>
        public static IEvent PAYMENT_FAILED()
        {
            // Takes no values and reuses the shared zero-length pair array instead of allocating
            // one. Every parameterless event in this class receives that same array instance.
            return new IEvent(
                "PAYMENT_FAILED",
                EmptyArray
            );
        }

        /// <summary>
        /// User got verified negative while verifying purchase in GplayXsollaTransaction.verified
        /// </summary>
        /// <returns>Event object for the "PAYMENT_VERIFY_FAILED" event</returns>
        public static IEvent PAYMENT_VERIFY_FAILED()
        {
            // Also uses the shared empty array; the event carries only its name.
            return new IEvent(
                "PAYMENT_VERIFY_FAILED",
                EmptyArray
            );
        }

        /// <summary>
        /// Pending rewards collected popup is shown to the user
        /// </summary>
        /// <returns>Event object for the "PAYMENT_PENDING_REWARDS_COLLECTED_POPUP" event</returns>
        public static IEvent PAYMENT_PENDING_REWARDS_COLLECTED_POPUP()
        {
            // Parameterless, with the shared empty array.
            return new IEvent(
                "PAYMENT_PENDING_REWARDS_COLLECTED_POPUP",
                EmptyArray
            );
        }


        /// <summary>
        /// Gamer logged in.
        /// </summary>
        /// <returns>Event object for the "LOGGED_IN" event</returns>
        public static IEvent LOGGED_IN()
        {
            // Parameterless; the shared empty array is passed.
            return new IEvent(
                "LOGGED_IN",
                EmptyArray
            );
        }
        
        /// <summary>
        /// Gamer logged out.
        /// </summary>
        /// <returns>Event object for the "LOGGED_OUT" event</returns>
        public static IEvent LOGGED_OUT()
        {
            // Parameterless; the shared empty array is passed.
            return new IEvent(
                "LOGGED_OUT",
                EmptyArray
            );
        }

        /// <summary>
        /// An asset bundle was used by the Unity engine. Skips non-engine asset bundles (dynamic typing etc).
        /// </summary>
        /// <param name="assetUrl">Asset bundle URL. Empty for default/embedded assets.</param>
        /// <returns>Event object for the "BUNDLE_USED" event</returns>
        public static IEvent BUNDLE_USED(string assetUrl)
        {
            // An empty assetUrl is a legitimate value here, per the parameter note, and is sent
            // unchanged rather than dropped.
            return new IEvent(
                "BUNDLE_USED",
                new[]
                {
                    new Events("asset_url", assetUrl)
                }
            );
        }

        /// <summary>
        /// An asset bundle has been downloaded via the AssetApi
        /// </summary>
        /// <param name="assetUrl">Asset URL.</param>
        /// <returns>Event object for the "BUNDLE_DOWNLOADED" event</returns>
        public static IEvent BUNDLE_DOWNLOADED(string assetUrl)
        {
            // Same "asset_url" key as BUNDLE_USED, so both events can be joined on it.
            return new IEvent(
                "BUNDLE_DOWNLOADED",
                new[]
                {
                    new Events("asset_url", assetUrl)
                }
            );
        }

        /// <summary>
        /// Logged when initial asset map is loaded
        /// </summary>
        /// <param name="savedVersion">Map version saved to user settings from previous session</param>
        /// <param name="loadedVersion">Version of StreamingAssets map</param>
        /// <returns>Event object for the "MAP_VERSION_INITIAL" event</returns>
        public static IEvent MAP_VERSION_INITIAL(string savedVersion, string loadedVersion)
        {
            // Both versions are opaque strings; no comparison between saved and loaded version is
            // made here.
            return new IEvent(
                "MAP_VERSION_INITIAL",
                new[]
                {
                    new Events("saved_version", savedVersion),
                    new Events("loaded_version", loadedVersion)
                }
            );
        }

        /// <summary>
        /// Logged when changing asset map version
        /// </summary>
        /// <param name="fromVersion">Prev map version</param>
        /// <param name="toVersion">Next map version</param>
        /// <returns>Event object for the "MAP_VERSION_UPDATING" event</returns>
        public static IEvent MAP_VERSION_UPDATING(string fromVersion, string toVersion)
        {
            // The "from_version"/"to_version" keys are also used by STATIC_DATA_UPDATING, so
            // consumers tell the two apart only by event name.
            return new IEvent(
                "MAP_VERSION_UPDATING",
                new[]
                {
                    new Events("from_version", fromVersion),
                    new Events("to_version", toVersion)
                }
            );
        }

        /// <summary>
        /// Logged when downloading started
        /// </summary>
        /// <returns>Event object for the "ASSET_MAP_UPDATING" event</returns>
        public static IEvent ASSET_MAP_UPDATING()
        {
            // Parameterless; shared empty array.
            return new IEvent(
                "ASSET_MAP_UPDATING",
                EmptyArray
            );
        }

        /// <summary>
        /// Logged when downloading completed
        /// </summary>
        /// <param name="updateDurationMs">Duration of downloading in milliseconds</param>
        /// <param name="lockDurationMs">Duration of waiting in milliseconds</param>
        /// <returns>Event object for the "ASSET_MAP_UPDATED" event</returns>
        public static IEvent ASSET_MAP_UPDATED(long updateDurationMs, long lockDurationMs)
        {
            // Durations are boxed as Int64 milliseconds, unlike most timings in this class, which
            // are float seconds. For example, 1500 here means 1.5 seconds.
            return new IEvent(
                "ASSET_MAP_UPDATED",
                new[]
                {
                    new Events("update_duration_ms", updateDurationMs),
                    new Events("lock_duration_ms", lockDurationMs)
                }
            );
        }

        /// <summary>
        /// Logged when waiting for a lock was timeouted
        /// </summary>
        /// <param name="lockDurationMs">Duration of waiting in milliseconds</param>
        /// <returns>Event object for the "ASSET_MAP_UPDATE_TIMEOUT" event</returns>
        public static IEvent ASSET_MAP_UPDATE_TIMEOUT(long lockDurationMs)
        {
            // lock_duration_ms is boxed as Int64 milliseconds, matching the key of the same name
            // in ASSET_MAP_UPDATED.
            return new IEvent(
                "ASSET_MAP_UPDATE_TIMEOUT",
                new[]
                {
                    new Events("lock_duration_ms", lockDurationMs)
                }
            );
        }

        /// <summary>
        /// Logged when destroying a resource
        /// </summary>
        /// <param name="path">Path to image asset.</param>
        /// <param name="contentProviderHasUsages">True when there are usages in the IContentPrvodier</param>
        /// <param name="usageManagerHasUsages">True when are usages in the UsageManager</param>
        /// <returns>Event object for the "RESOURCE_USAGE_MISMATCH" event</returns>
        public static IEvent RESOURCE_USAGE_MISMATCH(string path, bool contentProviderHasUsages, bool usageManagerHasUsages)
        {
            // The two flags are sent independently. Nothing here requires them to differ, even
            // though the event name speaks of a mismatch.
            return new IEvent(
                "RESOURCE_USAGE_MISMATCH",
                new[]
                {
                    new Events("path", path),
                    new Events("content_provider_has_usages", contentProviderHasUsages),
                    new Events("usage_manager_has_usages", usageManagerHasUsages)
                }
            );
        }


        /// <summary>
        /// Config is loaded
        /// </summary>
        /// <param name="commit">Config commit hash</param>
        /// <returns>Event object for the "CONFIG_LOADED" event</returns>
        public static IEvent CONFIG_LOADED(string commit)
        {
            // The commit string is forwarded unchanged.
            return new IEvent(
                "CONFIG_LOADED",
                new[]
                {
                    new Events("commit", commit)
                }
            );
        }


        /// <summary>
        /// Logged when static data caches are being invalidated
        /// </summary>
        /// <param name="fromVersion">Saved static data version string</param>
        /// <param name="toVersion">New static data version string</param>
        /// <returns>Event object for the "STATIC_DATA_UPDATING" event</returns>
        public static IEvent STATIC_DATA_UPDATING(string fromVersion, string toVersion)
        {
            // The same keys as MAP_VERSION_UPDATING; only the event name distinguishes the two.
            return new IEvent(
                "STATIC_DATA_UPDATING",
                new[]
                {
                    new Events("from_version", fromVersion),
                    new Events("to_version", toVersion)
                }
            );
        }


        /// <summary>
        /// Logged when a View is shown
        /// </summary>
        /// <param name="viewName">Name of shown View</param>
        /// <param name="viewResource">Resource path of the shown View</param>
        /// <returns>Event object for the "OPEN_VIEW" event</returns>
        public static IEvent OPEN_VIEW(string viewName, string viewResource, bool isModal)
        {
            // isModal has no doc entry, but it is sent under "is_modal" as a boxed bool.
            return new IEvent(
                "OPEN_VIEW",
                new[]
                {
                    new Events("view_name", viewName),
                    new Events("view_resource", viewResource),
                    new Events("is_modal", isModal)
                }
            );
        }


        /// <summary>
        /// Device info
        /// </summary>
        /// <returns>Event object for the "DEVICE_INFO" event</returns>
        public static IEvent DEVICE_INFO()
        {
            // Parameterless; any device details are not attached by this method.
            return new IEvent(
                "DEVICE_INFO",
                EmptyArray
            );
        }

        /// <summary>
        /// Build number launched
        /// </summary>
        /// <param name="buildNumber">Version number</param>
        /// <param name="branch">Branch name</param>
        /// <param name="configuration">Build type (full/global). Not to be confused with Release/QA configuration</param>
        /// <returns>Event object for the "BUILD_LAUNCHED" event</returns>
        public static IEvent BUILD_LAUNCHED(string buildNumber, string branch, string configuration)
        {
            // Three strings forwarded in order; configuration is a free string, not an enum.
            return new IEvent(
                "BUILD_LAUNCHED",
                new[]
                {
                    new Events("build_number", buildNumber),
                    new Events("branch", branch),
                    new Events("configuration", configuration)
                }
            );
        }

        /// <summary>
        /// Video player playback has been initiated
        /// </summary>
        /// <param name="name">Name of the video</param>
        /// <param name="index">The index of the video within its group</param>
        /// <param name="videoShownTime">Time elapsed in ms between initiating playback and closing the video</param>
        /// <returns>Event object for the "VIDEO_OPENED" event</returns>
        public static IEvent VIDEO_OPENED(string name, int index, long videoShownTime)
        {
            // video_shown_time is boxed as Int64 milliseconds; index is Int32.
            return new IEvent(
                "VIDEO_OPENED",
                new[]
                {
                    new Events("name", name),
                    new Events("index", index),
                    new Events("video_shown_time", videoShownTime)
                }
            );
        }
        
        
        /// <summary>
        /// Video player is closed
        /// </summary>
        /// <param name="name">Name of the video</param>
        /// <param name="index">The index of the video within its group</param>
        /// <param name="videoShownTime">Time elapsed in ms between initiating playback and closing the video</param>
        /// <returns>Event object for the "VIDEO_CLOSED" event</returns>
        public static IEvent VIDEO_CLOSED(string name, int index, long videoShownTime)
        {
            // Carries the same three keys as VIDEO_OPENED, so the pair can be matched on name and
            // index.
            return new IEvent(
                "VIDEO_CLOSED",
                new[]
                {
                    new Events("name", name),
                    new Events("index", index),
                    new Events("video_shown_time", videoShownTime)
                }
            );
        }


        /// <summary>
        /// Game is paused
        /// </summary>
        /// <param name="name">Name of the video</param>
        /// <param name="index">The index of the video within its group</param>
        /// <param name="videoShownTime">Time elapsed in ms between initiating playback and pausing the game</param>
        /// <returns>Event object for the "GAME_PAUSED" event</returns>
        public static IEvent GAME_PAUSED(string name, int index, long videoShownTime)
        {
            // Reuses the video keys, so a pause event carries the name, index and elapsed ms of
            // the video being watched.
            return new IEvent(
                "GAME_PAUSED",
                new[]
                {
                    new Events("name", name),
                    new Events("index", index),
                    new Events("video_shown_time", videoShownTime)
                }
            );
        }
        
        
        /// <summary>
        /// Video is closed after completion
        /// </summary>
        /// <param name="pausedCount">Counter of game pause events occured when watching the video</param>
        /// <param name="name">Name of the video</param>
        /// <param name="index">The index of the video within its group</param>
        /// <param name="videoShownTime">Time elapsed in ms between initiating playback and closing the video</param>
        /// <returns>Event object for the "VIDEO_INCOMPLETE" event</returns>
        public static IEvent VIDEO_INCOMPLETE(int pausedCount, string name, int index, long videoShownTime)
        {
            // paused_count comes first, then the same three keys as the other video events.
            return new IEvent(
                "VIDEO_INCOMPLETE",
                new[]
                {
                    new Events("paused_count", pausedCount),
                    new Events("name", name),
                    new Events("index", index),
                    new Events("video_shown_time", videoShownTime)
                }
            );
        }


        /// <summary>
        /// Game restarted after crash
        /// </summary>
        /// <returns>Event object for the "CRASH_IN_LAST_SESSION" event</returns>
        public static IEvent CRASH_IN_LAST_SESSION()
        {
            // Parameterless; shared empty array.
            return new IEvent(
                "CRASH_IN_LAST_SESSION",
                EmptyArray
            );
        }
        
        
        /// <summary>
        /// Raised when player has allocations made by the game that are difficult to track in memory profiler
        /// </summary>
        /// <param name="allocations">Short unity-specific memory allocation info</param>
        /// <returns>Event object for the "EXTERNALLY_OWNED_MEMORY_DUMP" event</returns>
        public static IEvent EXTERNALLY_OWNED_MEMORY_DUMP(string allocations)
        {
            // The allocations text is sent as one string value; no size limit is applied here.
            return new IEvent(
                "EXTERNALLY_OWNED_MEMORY_DUMP",
                new[]
                {
                    new Events("allocations", allocations)
                }
            );
        }
        
        /// <summary>
        /// When Origin URL was received from URLSchemeCatcher.jslib
        /// </summary>
        /// <param name="originUrl">URL that game was opened with if any</param>
        /// <returns>Event object for the "ORIGIN_URL_GOT" event</returns>
        public static IEvent ORIGIN_URL_GOT(string originUrl)
        {
            // originUrl may be empty or null when the game was not opened with a URL; it is
            // forwarded as-is.
            return new IEvent(
                "ORIGIN_URL_GOT",
                new[]
                {
                    new Events("origin_url", originUrl)
                }
            );
        }


        /// <summary>
        /// When Origin URL was received from URLSchemeCatcher.jslib and sent to analytics
        /// </summary>
        /// <param name="originUrl">URL that game was opened with if any</param>
        /// <returns>Event object for the "ORIGIN_URL_SENT" event</returns>
        public static IEvent ORIGIN_URL_SENT(string originUrl)
        {
            // Same key and value shape as ORIGIN_URL_GOT; only the name differs.
            return new IEvent(
                "ORIGIN_URL_SENT",
                new[]
                {
                    new Events("origin_url", originUrl)
                }
            );
        }


        /// <summary>
        /// Initialization of the game started based on session performance benchmark
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "GAME_INIT" event</returns>
        public static IEvent GAME_INIT(float seconds)
        {
            // seconds is boxed as Single (float). Every single-"seconds" loading milestone below
            // shares this shape and key.
            return new IEvent(
                "GAME_INIT",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Initialization of native platforms and anonymous login
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "INIT_START" event</returns>
        public static IEvent INIT_START(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "INIT_START",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Start loading login scenes
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "LOAD_LOGIN_START" event</returns>
        public static IEvent LOAD_LOGIN_START(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "LOAD_LOGIN_START",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Login screen is shown to the user
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "LOGIN_SCREEN_IMPRESSION" event</returns>
        public static IEvent LOGIN_SCREEN_IMPRESSION(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "LOGIN_SCREEN_IMPRESSION",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Popup with options to connect to social networks appear
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "CONNECT_POPUP_IMPRESSION" event</returns>
        public static IEvent CONNECT_POPUP_IMPRESSION(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "CONNECT_POPUP_IMPRESSION",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Facebook button is pressed to connect an account
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "CONNECT_FB_BUTTON" event</returns>
        public static IEvent CONNECT_FB_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "CONNECT_FB_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Telrania One button is pressed to connect an account
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "CONNECT_ONE_BUTTON" event</returns>
        public static IEvent CONNECT_ONE_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "CONNECT_ONE_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Apple button is pressed to connect an account
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "CONNECT_APPLE_BUTTON" event</returns>
        public static IEvent CONNECT_APPLE_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "CONNECT_APPLE_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Play as guest button is pressed
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "PLAY_GUEST_BUTTON" event</returns>
        public static IEvent PLAY_GUEST_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "PLAY_GUEST_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Have account button is pressed
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "HAVE_ACCOUNT_BUTTON" event</returns>
        public static IEvent HAVE_ACCOUNT_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "HAVE_ACCOUNT_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// New user button is pressed
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "NEW_PLAYER_BUTTON" event</returns>
        public static IEvent NEW_PLAYER_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "NEW_PLAYER_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Played before button is pressed
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "PLAYED_BEFORE_BUTTON" event</returns>
        public static IEvent PLAYED_BEFORE_BUTTON(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "PLAYED_BEFORE_BUTTON",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Finished science, external auth scope processing
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "USER_AUTHENTICATED" event</returns>
        public static IEvent USER_AUTHENTICATED(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "USER_AUTHENTICATED",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }

        
        /// <summary>
        /// UI and logic initialization finished
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "SESSION_START" event</returns>
        public static IEvent SESSION_START(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "SESSION_START",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Tutorial first frame is drawn
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "TUTORIAL_FIRST_FRAME" event</returns>
        public static IEvent TUTORIAL_FIRST_FRAME(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "TUTORIAL_FIRST_FRAME",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        


        /// <summary>
        /// Initial loading of the our world game started based on session performance benchmark
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "AUTH_SCOPE_START" event</returns>
        public static IEvent AUTH_SCOPE_START(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "AUTH_SCOPE_START",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Map scene loading started
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "MAP_OPEN" event</returns>
        public static IEvent MAP_OPEN(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "MAP_OPEN",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Map scene is drawn to the screen
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "MAP_FIRST_FRAME" event</returns>
        public static IEvent MAP_FIRST_FRAME(float seconds)
        {
            // A boot-timing milestone with a float "seconds" value.
            return new IEvent(
                "MAP_FIRST_FRAME",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        

        /// <summary>
        /// A custom loading session of named LoadingMonitoringRoot finished logging another element
        /// </summary>
        /// <param name="name">Monitoring element name</param>
        /// <param name="category">Element category</param>
        /// <param name="startTime">Seconds in relation to boot process that started loading</param>
        /// <param name="seconds">Seconds it took to finish start-end loading measurerement</param>
        /// <returns>Event object for the "LOADING_MONITORING_EVENT" event</returns>
        public static IEvent LOADING_MONITORING_EVENT(string name, string category, float startTime, float seconds)
        {
            // start_time and seconds are both float seconds. For example, start_time 2.5 and
            // seconds 0.8 describe an element that began 2.5 s into boot and took 0.8 s.
            return new IEvent(
                "LOADING_MONITORING_EVENT",
                new[]
                {
                    new Events("name", name),
                    new Events("category", category),
                    new Events("start_time", startTime),
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Loading session of named LoadingMonitoringRoot called report
        /// </summary>
        /// <param name="seconds">Seconds it took to finish start-end loading measurerement</param>
        /// <param name="report">Report containing all elements logged for the started session</param>
        /// <returns>Event object for the "LOADING_MONITORING_REPORT" event</returns>
        public static IEvent LOADING_MONITORING_REPORT(float seconds, string report)
        {
            // The report is one preassembled string; this method does not build or validate it.
            return new IEvent(
                "LOADING_MONITORING_REPORT",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("report", report)
                }
            );
        }

        /// <summary>
        /// A custom feature operation of named FeatureOperationRoot finished logging a new event
        /// </summary>
        /// <param name="name">Feature operation name</param>
        /// <param name="category">Event category</param>
        /// <param name="startTime">Second in relation to boot process that started operation</param>
        /// <param name="seconds">Seconds it took to finish start-end feature operation measurement</param>
        /// <returns>Event object for the "FEATURE_OPERATION_EVENT" event</returns>
        public static IEvent FEATURE_OPERATION_EVENT(string name, string category, float startTime, float seconds)
        {
            // Same four-key shape as LOADING_MONITORING_EVENT, under a different event name.
            return new IEvent(
                "FEATURE_OPERATION_EVENT",
                new[]
                {
                    new Events("name", name),
                    new Events("category", category),
                    new Events("start_time", startTime),
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// A requested feature was loaded by AssetScope
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <returns>Event object for the "FEATURE_LOADED" event</returns>
        public static IEvent FEATURE_LOADED(float seconds)
        {
            // A single float "seconds" value.
            return new IEvent(
                "FEATURE_LOADED",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Contains summary of all events collected during named FeatureOperation operation
        /// </summary>
        /// <param name="seconds">Seconds it took to finish start-end feature operation measurement</param>
        /// <param name="report">Report containing all events logged during the operation</param>
        /// <returns>Event object for the "FEATURE_REPORT" event</returns>
        public static IEvent FEATURE_REPORT(float seconds, string report)
        {
            // Same shape as LOADING_MONITORING_REPORT.
            return new IEvent(
                "FEATURE_REPORT",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("report", report)
                }
            );
        }
        
        
        /// <summary>
        /// A number of third parties that need to finish before the map scene is loaded
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <param name="staticdata">Resource.StaticData</param>
        /// <param name="resourceMap">Resource.ResourceMap</param>
        /// <param name="rootScope">AssetScope.RootScope</param>
        /// <param name="mapSections">Resource.MapSections</param>
        /// <returns>Event object for the "MEASUREMENT" event</returns>
        public static IEvent MEASUREMENT(float seconds, float staticdata, float resourceMap, float rootScope, float mapSections)
        {
            // The key "staticData" is camelCase while its neighbours are snake_case. Consumers
            // read it under that exact spelling, so normalising it would split the data.
            return new IEvent(
                "MEASUREMENT",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("staticData", staticdata),
                    new Events("resource_map", resourceMap),
                    new Events("root_scope", rootScope),
                    new Events("map_sections", mapSections)
                }
            );
        }
        
        
        /// <summary>
        /// Averaged values used to calculate performance scores
        /// </summary>
        /// <param name="seconds">Context number</param>
        /// <param name="staticdata">Resource.StaticData</param>
        /// <param name="resourceMap">Resource.ResourceMap</param>
        /// <param name="rootScope">RootScope.Initialize</param>
        /// <param name="mapSections">Resource.MapSections</param>
        /// <param name="score">Performance benchmark score</param>
        /// <returns>Event object for the "MEASUREMENT_AVERAGE" event</returns>
        public static IEvent MEASUREMENT_AVERAGE(float seconds, float staticdata, float resourceMap, float rootScope, float mapSections, float score)
        {
            // Same keys as MEASUREMENT, including camelCase "staticData", plus a float "score".
            return new IEvent(
                "MEASUREMENT_AVERAGE",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("staticData", staticdata),
                    new Events("resource_map", resourceMap),
                    new Events("root_scope", rootScope),
                    new Events("map_sections", mapSections),
                    new Events("score", score)
                }
            );
        }
        
        
        /// <summary>
        /// Time to lobby
        /// </summary>
        /// <param name="seconds">Time taken since the game is logged in until the lobby is complite and the map is ready</param>
        /// <param name="launchNumber">Time taken since the game is logged in until the lobby is complite and the map is ready</param>
        /// <returns>Event object for the "TIME_TO_LOBBY" event</returns>
        public static IEvent TIME_TO_LOBBY(float seconds, int launchNumber)
        {
            // launch_number is boxed Int32; seconds is float.
            return new IEvent(
                "TIME_TO_LOBBY",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("launch_number", launchNumber)
                }
            );
        }


        /// <summary>
        /// A remote asset download is complete
        /// </summary>
        /// <param name="seconds">Time taken since the game is logged in until the lobby is complite and the map is ready</param>
        /// <param name="assetSizeBytes">Size of a downloaded asset</param>
        /// <param name="assetUrl">Asset URL</param>
        /// <returns>Event object for the "REMOTE_ASSET_DL_TIME" event</returns>
        public static IEvent REMOTE_ASSET_DL_TIME(float seconds, int assetSizeBytes, string assetUrl)
        {
            // asset_size_bytes is Int32, so sizes above 2,147,483,647 bytes cannot be expressed by
            // this signature.
            return new IEvent(
                "REMOTE_ASSET_DL_TIME",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("asset_size_bytes", assetSizeBytes),
                    new Events("asset_url", assetUrl)
                }
            );
        }


        /// <summary>
        /// Contains summary of all downloaded resources
        /// </summary>
        /// <param name="downloadedBundleCount">The number of remote asset bundles downloaded</param>
        /// <param name="downloadedResourceCount">The number of remote asset resources downloaded</param>
        /// <param name="totalSizeBytes">The total size of remote asset to be downloaded</param>
        /// <returns>Event object for the "REMOTE_ASSET_STATS" event</returns>
        public static IEvent REMOTE_ASSET_STATS(int downloadedBundleCount, int downloadedResourceCount, int totalSizeBytes)
        {
            // All three counts are Int32; total_size_bytes has the same 2 GiB-range ceiling as
            // REMOTE_ASSET_DL_TIME.
            return new IEvent(
                "REMOTE_ASSET_STATS",
                new[]
                {
                    new Events("downloaded_bundle_count", downloadedBundleCount),
                    new Events("downloaded_resource_count", downloadedResourceCount),
                    new Events("total_size_bytes", totalSizeBytes)
                }
            );
        }
        
        
        /// <summary>
        /// Server request logging. Allows to count mount of errors per resource, mount and size of requests
        /// </summary>
        /// <param name="seconds">Time measured in seconds between request serialization and response handling</param>
        /// <param name="urlBase">The first part of the request URL (in practice - "fb-gw/json/" or "statsd/")</param>
        /// <param name="urlQuery">Second part of the request URL (JSON dialog if request is not a statsd/ request) </param>
        /// <param name="rpcMethod">Name of the RPC method of response it we were able to parse response</param>
        /// <param name="httpCode">Http code received from the server in request response</param>
        /// <param name="isError">Indicates wether received response was successful or not</param>
        /// <param name="domainErrorCode">JSON dialogue error code</param>
        /// <param name="domainErrorMessage">JSON dialogue error message</param>
        /// <returns>Event object for the "API_REQUEST" event</returns>
        public static IEvent API_REQUEST(float seconds, string urlBase, string urlQuery, string rpcMethod, int httpCode, bool isError, string domainErrorCode, string domainErrorMessage)
        {
            // http_code is Int32 while domain_error_code is a string, so a numeric domain code
            // arrives as text. is_error is sent as a separate bool and is not derived from
            // http_code here.
            return new IEvent(
                "API_REQUEST",
                new[]
                {
                    new Events("seconds", seconds),
                    new Events("url_base", urlBase),
                    new Events("url_query", urlQuery),
                    new Events("rpc_method", rpcMethod),
                    new Events("http_code", httpCode),
                    new Events("is_error", isError),
                    new Events("domain_error_code", domainErrorCode),
                    new Events("domain_error_message", domainErrorMessage)
                }
            );
        }
        
        
        /// <summary>
        /// FPS depend from the set of actions displayed and it set to session_start and every 5 minutes
        /// </summary>
        /// <param name="average">average of FPS, must be seen of expected level, like 25-30</param>
        /// <param name="min">min of FPS, can be used to detect lags and separate actions that cause them</param>
        /// <param name="max">max of FPS, also helps to estimate bench performance ability</param>
        /// <returns>Event object for the "FPS_STATS" event</returns>
        public static IEvent FPS_STATS(float average, float min, float max)
        {
            // Min, average and max are sent independently; no ordering between them is enforced.
            return new IEvent(
                "FPS_STATS",
                new[]
                {
                    new Events("average", average),
                    new Events("min", min),
                    new Events("max", max)
                }
            );
        }
        
        
        /// <summary>
        /// Time elapsed to extract all compressed files in UnityDataAssets.unity3d asset
        /// </summary>
        /// <param name="seconds">Time taken to extract zip archive from UnityDataAssets.unity3d</param>
        /// <returns>Event object for the "DEFAULT_ASSETS_EXTRACT_TIME" event</returns>
        public static IEvent DEFAULT_ASSETS_EXTRACT_TIME(float seconds)
        {
            // A single float "seconds" value.
            return new IEvent(
                "DEFAULT_ASSETS_EXTRACT_TIME",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Bingo Slots start
        /// </summary>
        /// <param name="source">BINGO_BUTTON_FROM_MAP_OPEN_CLICKED -> if open by click, BINGO_OPEN_FROM_MAP_BANNER_CLICKED -> open by banner</param>
        /// <returns>Event object for the "OPEN_BINGO" event</returns>
        public static IEvent OPEN_BINGO(string source)
        {
            // source is a free string; the listed values are not checked.
            return new IEvent(
                "OPEN_BINGO",
                new[]
                {
                    new Events("source", source)
                }
            );
        }
        
        
        /// <summary>
        /// Bingo Slots complete
        /// </summary>
        /// <param name="result">Final result</param>
        /// <param name="secondsPlayed">Spended time</param>
        /// <returns>Event object for the "BINGO_COMPLETE" event</returns>
        public static IEvent BINGO_COMPLETE(string result, int secondsPlayed)
        {
            // seconds_played is a whole-second Int32, unlike the float seconds used elsewhere.
            return new IEvent(
                "BINGO_COMPLETE",
                new[]
                {
                    new Events("result", result),
                    new Events("seconds_played", secondsPlayed)
                }
            );
        }


        /// <summary>
        /// Show the wrong bingo
        /// </summary>
        /// <returns>Event object for the "BAD_BINGO" event</returns>
        public static IEvent BAD_BINGO(string ballsannounced, string cellsnumbersdaubed, int cardid)
        {
            // Keys are camelCase ("ballsAnnounced", "cellsNumbersDaubed", "cardId") unlike most
            // events. They must keep this exact spelling for existing consumers.
            return new IEvent(
                "BAD_BINGO",
                new[]
                {
                    new Events("ballsAnnounced", ballsannounced),
                    new Events("cellsNumbersDaubed", cellsnumbersdaubed),
                    new Events("cardId", cardid)
                }
            );
        }


        /// <summary>
        /// Slots start
        /// </summary>
        /// <param name="source">SLOTS_OPEN_FROM_AREA -> open ty area, SLOTS_OPEN_FROM_MAP_BANNER -> open by self banner from</param>
        /// <returns>Event object for the "OPEN_SLOT" event</returns>
        public static IEvent OPEN_SLOT(string source)
        {
            // source is a free string.
            return new IEvent(
                "OPEN_SLOT",
                new[]
                {
                    new Events("source", source)
                }
            );
        }
        
        
        /// <summary>
        /// Slots complete
        /// </summary>
        /// <param name="result">Final result</param>
        /// <param name="secondsPlayed">Spended time</param>
        /// <returns>Event object for the "SLOT_COMPLETE" event</returns>
        public static IEvent SLOT_COMPLETE(string result, int secondsPlayed)
        {
            // Same shape as BINGO_COMPLETE, with Int32 whole seconds.
            return new IEvent(
                "SLOT_COMPLETE",
                new[]
                {
                    new Events("result", result),
                    new Events("seconds_played", secondsPlayed)
                }
            );
        }


        /// <summary>
        /// SLOT_BIG_WIN_WHEELS_MODEL_UPDATED
        /// </summary>
        /// <param name="bigWinWheelsModel">Big win wheels model (json)</param>
        /// <returns>Event object for the "SLOT_BIG_WIN_WHEELS_MODEL_UPDATED" event</returns>
        public static IEvent SLOT_BIG_WIN_WHEELS_MODEL_UPDATED(string bigWinWheelsModel)
        {
            // The model is passed as a string; no serialisation happens here.
            return new IEvent(
                "SLOT_BIG_WIN_WHEELS_MODEL_UPDATED",
                new[]
                {
                    new Events("big_win_wheels_model", bigWinWheelsModel)
                }
            );
        }


        /// <summary>
        /// REQUEST_CREDITS_REFUND
        /// </summary>
        /// <param name="isNewRoundProcessing">Is new  round is processing</param>
        /// <param name="sfsId">Id of the sfs object</param>
        /// <param name="roundPurchaseId">Round purchase Id</param>
        /// <returns>Event object for the "REQUEST_CREDITS_REFUND" event</returns>
        public static IEvent REQUEST_CREDITS_REFUND(bool isNewRoundProcessing, int sfsId, string roundPurchaseId)
        {
            // sfs_id is Int32, round_purchase_id a string.
            return new IEvent(
                "REQUEST_CREDITS_REFUND",
                new[]
                {
                    new Events("is_new_round_processing", isNewRoundProcessing),
                    new Events("sfs_id", sfsId),
                    new Events("round_purchase_id", roundPurchaseId)
                }
            );
        }


        /// <summary>
        /// SHOW_REFUND_POPUP
        /// </summary>
        /// <param name="isNewRoundProcessing">Is new  round is processing</param>
        /// <param name="sfsId">Id of the sfs object</param>
        /// <param name="roundPurchaseId">Round purchase Id</param>
        /// <returns>Event object for the "SHOW_REFUND_POPUP" event</returns>
        public static IEvent SHOW_REFUND_POPUP(bool isNewRoundProcessing, int sfsId, string roundPurchaseId)
        {
            // Same three keys as REQUEST_CREDITS_REFUND, so the request and its popup can be
            // paired on round_purchase_id.
            return new IEvent(
                "SHOW_REFUND_POPUP",
                new[]
                {
                    new Events("is_new_round_processing", isNewRoundProcessing),
                    new Events("sfs_id", sfsId),
                    new Events("round_purchase_id", roundPurchaseId)
                }
            );
        }

        /// <summary>
        /// Album opened, silver album was opened from the asset preview
        /// </summary>
        /// <param name="source">From what element was opened this album</param>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "ALBUM_OPEN_CLICKED" event</returns>
        public static IEvent ALBUM_OPEN_CLICKED(int source, int albumId, int pageId)
        {
            // source is an Int32 code here, while other "source" keys in this class carry strings;
            // the same key holds different types across events.
            return new IEvent(
                "ALBUM_OPEN_CLICKED",
                new[]
                {
                    new Events("source", source),
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Page opened, sticker page was opened by clicking on the front cover
        /// </summary>
        /// <param name="setId">Silver album set that is used for filtering</param>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "ALBUM_OPEN_PAGE_CLICKED" event</returns>
        public static IEvent ALBUM_OPEN_PAGE_CLICKED(int setId, int albumId, int pageId)
        {
            // Three Int32 ids.
            return new IEvent(
                "ALBUM_OPEN_PAGE_CLICKED",
                new[]
                {
                    new Events("set_id", setId),
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Start button pressed, sticker page was opened by clicking on the Let's start button
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "ALBUM_LETS_START_CLICKED" event</returns>
        public static IEvent ALBUM_LETS_START_CLICKED(int albumId, int pageId)
        {
            // Album and page ids as Int32.
            return new IEvent(
                "ALBUM_LETS_START_CLICKED",
                new[]
                {
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Back button pressed, album was opened by clicking on the back button from the previous page
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "ALBUM_BACK_BUTTON_CLICKED" event</returns>
        public static IEvent ALBUM_BACK_BUTTON_CLICKED(int albumId, int pageId)
        {
            // Album and page ids as Int32.
            return new IEvent(
                "ALBUM_BACK_BUTTON_CLICKED",
                new[]
                {
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Close button pressed, album was closed by clicking on the close button
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "ALBUM_CLOSE_BUTTON_CLICKED" event</returns>
        public static IEvent ALBUM_CLOSE_BUTTON_CLICKED(int albumId, int pageId)
        {
            // Album and page ids as Int32.
            return new IEvent(
                "ALBUM_CLOSE_BUTTON_CLICKED",
                new[]
                {
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Friend silver album opened, silver album was opened from the asset preview
        /// </summary>
        /// <param name="source">From what element was opened this album, 1: From the asset preview, 2: From the player profile chat</param>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "FRIEND_ALBUM_OPEN_CLICKED" event</returns>
        public static IEvent FRIEND_ALBUM_OPEN_CLICKED(int source, int albumId, int pageId)
        {
            // Same shape as ALBUM_OPEN_CLICKED, under the friend event name.
            return new IEvent(
                "FRIEND_ALBUM_OPEN_CLICKED",
                new[]
                {
                    new Events("source", source),
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Friend sticker page opened, sticker page was opened by clicking on the front cover
        /// </summary>
        /// <param name="setId">Silver album set that is used for filtering</param>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "FRIEND_ALBUM_OPEN_PAGE_CLICKED" event</returns>
        public static IEvent FRIEND_ALBUM_OPEN_PAGE_CLICKED(int setId, int albumId, int pageId)
        {
            // Same shape as ALBUM_OPEN_PAGE_CLICKED.
            return new IEvent(
                "FRIEND_ALBUM_OPEN_PAGE_CLICKED",
                new[]
                {
                    new Events("set_id", setId),
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Friend album back clicked
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "FRIEND_ALBUM_BACK_BUTTON_CLICKED" event</returns>
        public static IEvent FRIEND_ALBUM_BACK_BUTTON_CLICKED(int albumId, int pageId)
        {
            // Album and page ids as Int32.
            return new IEvent(
                "FRIEND_ALBUM_BACK_BUTTON_CLICKED",
                new[]
                {
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Friend album close clicked
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <param name="pageId">Page id.</param>
        /// <returns>Event object for the "FRIEND_ALBUM_CLOSE_BUTTON_CLICKED" event</returns>
        public static IEvent FRIEND_ALBUM_CLOSE_BUTTON_CLICKED(int albumId, int pageId)
        {
            // Album and page ids as Int32.
            return new IEvent(
                "FRIEND_ALBUM_CLOSE_BUTTON_CLICKED",
                new[]
                {
                    new Events("album_id", albumId),
                    new Events("page_id", pageId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album is clicked by the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_CLICKED" event</returns>
        public static IEvent ALBUM_RECOMPLETE_CLICKED(int albumId)
        {
            // A single Int32 "album_id"; the recomplete events below all share this shape.
            return new IEvent(
                "ALBUM_RECOMPLETE_CLICKED",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album info popup is shown to the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_INFO_POPUP_IMPRESSION" event</returns>
        public static IEvent ALBUM_RECOMPLETE_INFO_POPUP_IMPRESSION(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_INFO_POPUP_IMPRESSION",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album Lets do it! button is clicked by the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_INFO_POPUP_LETS_DO_CLICKED" event</returns>
        public static IEvent ALBUM_RECOMPLETE_INFO_POPUP_LETS_DO_CLICKED(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_INFO_POPUP_LETS_DO_CLICKED",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album Close (X) button is clicked by the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_INFO_POPUP_CLOSE_CLICKED" event</returns>
        public static IEvent ALBUM_RECOMPLETE_INFO_POPUP_CLOSE_CLICKED(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_INFO_POPUP_CLOSE_CLICKED",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album confirm popup is shown to the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_CONFIRM_POPUP_IMPRESSION" event</returns>
        public static IEvent ALBUM_RECOMPLETE_CONFIRM_POPUP_IMPRESSION(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_CONFIRM_POPUP_IMPRESSION",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album confirm Yes button is clicked by the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_CONFIRM_POPUP_YES_CLICKED" event</returns>
        public static IEvent ALBUM_RECOMPLETE_CONFIRM_POPUP_YES_CLICKED(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_CONFIRM_POPUP_YES_CLICKED",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Recomplete Album confirm No button is clicked by the player
        /// </summary>
        /// <param name="albumId">Album id.</param>
        /// <returns>Event object for the "ALBUM_RECOMPLETE_CONFIRM_POPUP_NO_CLICKED" event</returns>
        public static IEvent ALBUM_RECOMPLETE_CONFIRM_POPUP_NO_CLICKED(int albumId)
        {
            // A single Int32 "album_id".
            return new IEvent(
                "ALBUM_RECOMPLETE_CONFIRM_POPUP_NO_CLICKED",
                new[]
                {
                    new Events("album_id", albumId)
                }
            );
        }

        /// <summary>
        /// Daily bonus is shown to the player with request of showing
        /// </summary>
        /// <param name="source">Where view was shown</param>
        /// <returns>Event object for the "DAILY_BONUS_REQUEST_VIEW" event</returns>
        public static IEvent DAILY_BONUS_REQUEST_VIEW(string source)
        {
            // source is a free string.
            return new IEvent(
                "DAILY_BONUS_REQUEST_VIEW",
                new[]
                {
                    new Events("source", source)
                }
            );
        }

        /// <summary>
        /// Daily bonus is shown to the player with request of showing
        /// </summary>
        /// <param name="wheelType">Daily bonus</param>
        /// <returns>Event object for the "DAILY_BONUS_SHOW_WHEEL_VIEW" event</returns>
        public static IEvent DAILY_BONUS_SHOW_WHEEL_VIEW(string wheelType)
        {
            // wheelType is a free string.
            return new IEvent(
                "DAILY_BONUS_SHOW_WHEEL_VIEW",
                new[]
                {
                    new Events("wheel_type", wheelType)
                }
            );
        }

        /// <summary>
        /// Collect button is clicked by the player
        /// </summary>
        /// <returns>Event object for the "DAILY_BONUS_COLLECT_CLICKED" event</returns>
        public static IEvent DAILY_BONUS_COLLECT_CLICKED()
        {
            // Parameterless; shared empty array.
            return new IEvent(
                "DAILY_BONUS_COLLECT_CLICKED",
                EmptyArray
            );
        }
        
        
        /// <summary>
        /// Spin button is clicked by the player
        /// </summary>
        /// <param name="wheelSpinType">ADS or FREE</param>
        /// <returns>Event object for the "DAILY_BONUS_SPIN_CLICKED" event</returns>
        public static IEvent DAILY_BONUS_SPIN_CLICKED(string wheelSpinType)
        {
            // wheelSpinType is a free string; "ADS" and "FREE" are not enforced.
            return new IEvent(
                "DAILY_BONUS_SPIN_CLICKED",
                new[]
                {
                    new Events("wheel_spin_type", wheelSpinType)
                }
            );
        }


        /// <summary>
        /// Daily bonus is shown to the player using deeplink
        /// </summary>
        /// <returns>Event object for the "DAILY_BONUS_SHOW_WHEEL_VIEW_BY_DEEPLINK" event</returns>
        public static IEvent DAILY_BONUS_SHOW_WHEEL_VIEW_BY_DEEPLINK()
        {
            // Parameterless; shared empty array.
            return new IEvent(
                "DAILY_BONUS_SHOW_WHEEL_VIEW_BY_DEEPLINK",
                EmptyArray
            );
        }


        /// <summary>
        /// Testing Chef
        /// </summary>
        /// <param name="source">Source of the filter change button</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_OPEN_CLICKED" event</returns>
        public static IEvent CHEF_OPEN_CLICKED(string source, int indicator, int chefId)
        {
            // source is a string but indicator and chef_id are Int32. Most chef events carry
            // chef_id as the last key.
            return new IEvent(
                "CHEF_OPEN_CLICKED",
                new[]
                {
                    new Events("source", source),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Testing Chef from -> To
        /// </summary>
        /// <param name="page">In what page was clicked on To</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PAGE_OPEN_CLICKED" event</returns>
        public static IEvent CHEF_PAGE_OPEN_CLICKED(string page, int chefId)
        {
            // page is a free string.
            return new IEvent(
                "CHEF_PAGE_OPEN_CLICKED",
                new[]
                {
                    new Events("page", page),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Testing Chef from -> To
        /// </summary>
        /// <param name="page">From what page was clicked on the close button</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CLOSE_CLICKED" event</returns>
        public static IEvent CHEF_CLOSE_CLICKED(string page, int chefId)
        {
            // Same shape as CHEF_PAGE_OPEN_CLICKED.
            return new IEvent(
                "CHEF_CLOSE_CLICKED",
                new[]
                {
                    new Events("page", page),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Opened a category page, by clicking on -> CONTROLLER_CATEGORIES
        /// </summary>
        /// <param name="category">Category</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CATEGORY_OPEN_CLICKED" event</returns>
        public static IEvent CHEF_CATEGORY_OPEN_CLICKED(int category, int indicator, int chefId)
        {
            // category is Int32 here, while LOADING_MONITORING_EVENT sends "category" as a string.
            return new IEvent(
                "CHEF_CATEGORY_OPEN_CLICKED",
                new[]
                {
                    new Events("category", category),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Opened a category page through Category Set select
        /// </summary>
        /// <param name="set">Category Set that is used for filtering</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CATEGORY_SET_OPEN_CLICKED" event</returns>
        public static IEvent CHEF_CATEGORY_SET_OPEN_CLICKED(int set, int chefId)
        {
            // The key is "set", not "set_id" as in the album events.
            return new IEvent(
                "CHEF_CATEGORY_SET_OPEN_CLICKED",
                new[]
                {
                    new Events("set", set),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Video was opened through Category Set select
        /// </summary>
        /// <param name="set">Category Set that is used for filtering</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_VIDEO_BUTTON_SET_OPEN_CLICKED" event</returns>
        public static IEvent CHEF_VIDEO_BUTTON_SET_OPEN_CLICKED(int set, int chefId)
        {
            // Same shape as CHEF_CATEGORY_SET_OPEN_CLICKED.
            return new IEvent(
                "CHEF_VIDEO_BUTTON_SET_OPEN_CLICKED",
                new[]
                {
                    new Events("set", set),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// OK button clicked on the popup opened by opening first dish
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FIRST_DISH_POPUP_GO_TO_LOBBY_CLICKED" event</returns>
        public static IEvent CHEF_FIRST_DISH_POPUP_GO_TO_LOBBY_CLICKED(int chefId)
        {
            // Only chef_id is sent; most chef click and impression events below share this
            // single-key shape.
            return new IEvent(
                "CHEF_FIRST_DISH_POPUP_GO_TO_LOBBY_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// OK button clicked on the popup with first dish information
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FIRST_DISH_POPUP_OK_CLICKED" event</returns>
        public static IEvent CHEF_FIRST_DISH_POPUP_OK_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FIRST_DISH_POPUP_OK_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Close button clicked on the popup with first dish information
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FIRST_DISH_POPUP_CLOSE_CLICKED" event</returns>
        public static IEvent CHEF_FIRST_DISH_POPUP_CLOSE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FIRST_DISH_POPUP_CLOSE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Cook button on the disabled button component that leads to notice, for traffic sources request notice open event
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_MAKE_DISABLED_CLICKED" event</returns>
        public static IEvent CHEF_MAKE_DISABLED_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_MAKE_DISABLED_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Source indicator clicked
        /// </summary>
        /// <param name="source">Click source</param>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_DISH_SOURCE_CLICKED" event</returns>
        public static IEvent CHEF_DISH_SOURCE_CLICKED(int source, int dishId, int chefId)
        {
            // source is an Int32 code here.
            return new IEvent(
                "CHEF_DISH_SOURCE_CLICKED",
                new[]
                {
                    new Events("source", source),
                    new Events("dish_id", dishId),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Close button clicked on the dish info page
        /// </summary>
        /// <param name="page">From what page</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_BACK_CLICKED" event</returns>
        public static IEvent CHEF_BACK_CLICKED(string page, int chefId)
        {
            // page is a free string.
            return new IEvent(
                "CHEF_BACK_CLICKED",
                new[]
                {
                    new Events("page", page),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Shuffle info button clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_RULES_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_RULES_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_RULES_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Store Button clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_STORE_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_STORE_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_STORE_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef chest skip button APPEARED
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CHEST_SKIP_APPEARED" event</returns>
        public static IEvent CHEF_CHEST_SKIP_APPEARED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_CHEST_SKIP_APPEARED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef chest skip buttin CLICKED
        /// </summary>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CHEST_SKIP_CLICKED" event</returns>
        public static IEvent CHEF_CHEST_SKIP_CLICKED(int indicator, int chefId)
        {
            // indicator and chef_id, both Int32.
            return new IEvent(
                "CHEF_CHEST_SKIP_CLICKED",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef kitchen menu dish clicked
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_KITCHEN_MENU_DISH_CLICKED" event</returns>
        public static IEvent CHEF_KITCHEN_MENU_DISH_CLICKED(int dishId, int indicator, int chefId)
        {
            // dish_id, indicator and chef_id, all Int32.
            return new IEvent(
                "CHEF_KITCHEN_MENU_DISH_CLICKED",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef opened dish info panel clicked
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_DISH_INFO_CLICKED" event</returns>
        public static IEvent CHEF_DISH_INFO_CLICKED(int dishId, int indicator, int chefId)
        {
            // Same shape as CHEF_KITCHEN_MENU_DISH_CLICKED.
            return new IEvent(
                "CHEF_DISH_INFO_CLICKED",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// How to play panel clicked that page closed
        /// </summary>
        /// <param name="step">Step of the panel</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TUTORIAL_STEPS_UI_CLICKED" event</returns>
        public static IEvent CHEF_TUTORIAL_STEPS_UI_CLICKED(string step, int chefId)
        {
            // step is a string name, not an index.
            return new IEvent(
                "CHEF_TUTORIAL_STEPS_UI_CLICKED",
                new[]
                {
                    new Events("step", step),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef tiers button (DockPanel) clicked
        /// </summary>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TIERS_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_TIERS_BUTTON_CLICKED(int indicator, int chefId)
        {
            // indicator and chef_id, both Int32.
            return new IEvent(
                "CHEF_TIERS_BUTTON_CLICKED",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Landing rules page is opened (By Tutorial or by button click from main Chef panel)
        /// </summary>
        /// <param name="pageName">Name of the page, see ChefTutorialPageNames</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_RULES_PAGE_OPENED" event</returns>
        public static IEvent CHEF_RULES_PAGE_OPENED(string pageName, int chefId)
        {
            // pageName is a free string.
            return new IEvent(
                "CHEF_RULES_PAGE_OPENED",
                new[]
                {
                    new Events("page_name", pageName),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Info popup on the chef rules page is opened by click on question mark panel
        /// </summary>
        /// <param name="popupName">Name of the page, see ChefPopupNames</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_RULES_INFO_POPUP_OPENED" event</returns>
        public static IEvent CHEF_RULES_INFO_POPUP_OPENED(string popupName, int chefId)
        {
            // popupName is a free string, sent under "popup_name".
            return new IEvent(
                "CHEF_RULES_INFO_POPUP_OPENED",
                new[]
                {
                    new Events("popup_name", popupName),
                    new Events("chef_id", chefId)
                }
            );
        }

        
        /// <summary>
        /// Close button on the tiers map page or reward popup clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CLOSE_TIERS_MAP_POPUP_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_CLOSE_TIERS_MAP_POPUP_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_CLOSE_TIERS_MAP_POPUP_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Open tiers benefit table button on the tiers map page clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_OPEN_TIERS_BENEFITS_TABLE_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_OPEN_TIERS_BENEFITS_TABLE_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_OPEN_TIERS_BENEFITS_TABLE_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick later button on the main page tooltip that arise after opening tiers map page at first time clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_LATER_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_LATER_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_LATER_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick now button on the main page tooltip that arise after opening tiers map page at first time clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_NOW_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_NOW_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_NOW_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick more now button on the main page tooltip that arise after pick later button clicked Pantry Pass main page tooltip
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_MORE_NOW_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_MORE_NOW_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_MORE_NOW_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick more later button on the main page tooltip that arise after pick later button clicked Pantry Pass main page tooltip
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_MORE_LATER_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_MORE_LATER_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_MORE_LATER_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pantry pass change picks button on the pantry page clicked to change picks
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_CHANGE_PICKS_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_CHANGE_PICKS_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_CHANGE_PICKS_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick later button on the last (second) page of the questions
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_LATER_LAST_QUESTION_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_LATER_LAST_QUESTION_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_LATER_LAST_QUESTION_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pick now button on the last question(second) page of the questions
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_PICK_NOW_LAST_QUESTION_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_PICK_NOW_LAST_QUESTION_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_PICK_NOW_LAST_QUESTION_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Greatt button on the confirmation popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PASS_CONFIRMATION_POPUP_GREAT_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_PASS_CONFIRMATION_POPUP_GREAT_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PASS_CONFIRMATION_POPUP_GREAT_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Chef tier benefit popup opened after opening tiers reward popup
        /// </summary>
        /// <param name="tierId">Id of the tier</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TIER_BENEFIT_CLICKED" event</returns>
        public static IEvent CHEF_TIER_BENEFIT_CLICKED(int tierId, int chefId)
        {
            // tier_id and chef_id, both Int32.
            return new IEvent(
                "CHEF_TIER_BENEFIT_CLICKED",
                new[]
                {
                    new Events("tier_id", tierId),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Category Page is Shown
        /// </summary>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_CATEGORY_OPEN_IMPRESSION" event</returns>
        public static IEvent CHEF_CATEGORY_OPEN_IMPRESSION(int indicator, int chefId)
        {
            // indicator and chef_id, both Int32.
            return new IEvent(
                "CHEF_CATEGORY_OPEN_IMPRESSION",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Dish page is Shown
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_DISH_OPEN_IMPRESSION" event</returns>
        public static IEvent CHEF_DISH_OPEN_IMPRESSION(int dishId, int indicator, int chefId)
        {
            // dish_id, indicator and chef_id, all Int32.
            return new IEvent(
                "CHEF_DISH_OPEN_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Special Dish page is shown
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_OPEN_IMPRESSION" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_OPEN_IMPRESSION(int dishId, int indicator, int chefId)
        {
            // Same shape as CHEF_DISH_OPEN_IMPRESSION.
            return new IEvent(
                "CHEF_SPECIAL_DISH_OPEN_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Tip on the order panel page with random nonLiveDish is shown
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="percent">Percentage of the calculated ingredient score. It is the same as the rarity. Common - 50-100, Rare - 20-50, Jackpot - 0-20</param>
        /// <param name="ruleId">Id of the rule</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_ORDER_TICKET_OPEN_IMPRESSION" event</returns>
        public static IEvent CHEF_ORDER_TICKET_OPEN_IMPRESSION(int dishId, int indicator, string percent, int ruleId, int chefId)
        {
            // percent is passed as a string, so values like "50-100" or "35" reach the stream as
            // text, not numbers.
            return new IEvent(
                "CHEF_ORDER_TICKET_OPEN_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("percent", percent),
                    new Events("rule_id", ruleId),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// User hit cook button with missing ingredients and saw in the order page a message about missing ingredients
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_MISSING_INGREDIENT_INDICATION_SHOWED_IMPRESSION" event</returns>
        public static IEvent CHEF_MISSING_INGREDIENT_INDICATION_SHOWED_IMPRESSION(int dishId, int indicator, int chefId)
        {
            // dish_id, indicator and chef_id, all Int32.
            return new IEvent(
                "CHEF_MISSING_INGREDIENT_INDICATION_SHOWED_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// User sees 1 of 6 tutorial steps
        /// </summary>
        /// <param name="step">The name of step</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TUTORIAL_STEPS_IMPRESSION" event</returns>
        public static IEvent CHEF_TUTORIAL_STEPS_IMPRESSION(string step, int chefId)
        {
            // step is a string name.
            return new IEvent(
                "CHEF_TUTORIAL_STEPS_IMPRESSION",
                new[]
                {
                    new Events("step", step),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Popup with first tip of possibilities to recieve random ingredients after collecting a dish occured
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="percent">Percentage of the calculated ingredient score. It is the same as the rarity. Common - 50-100, Rare - 20-50, Jackpot - 0-20</param>
        /// <param name="ruleId">Id of the rule</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_COLLECT_POPUP_TIP_OPENED_IMPRESSION" event</returns>
        public static IEvent CHEF_COLLECT_POPUP_TIP_OPENED_IMPRESSION(int dishId, int indicator, string percent, int ruleId, int chefId)
        {
            // Same five keys as CHEF_ORDER_TICKET_OPEN_IMPRESSION, with percent as a string.
            return new IEvent(
                "CHEF_COLLECT_POPUP_TIP_OPENED_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("percent", percent),
                    new Events("rule_id", ruleId),
                    new Events("chef_id", chefId)
                }
            );
        }
        

        /// <summary>
        /// Popup with second tip of possibilities to recieve random ingredients after collecting a dish occured
        /// </summary>
        /// <param name="dishId">Id of the dish</param>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="percent">Percentage of the calculated ingredient score. It is the same as the rarity. Common - 50-100, Rare - 20-50, Jackpot - 0-20</param>
        /// <param name="ruleId">Id of the rule</param>
        /// <param name="playerRoundId">id of the player round</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_ROOM_TIP_OPENED_IMPRESSION" event</returns>
        public static IEvent CHEF_ROOM_TIP_OPENED_IMPRESSION(int dishId, int indicator, string percent, int ruleId, string playerRoundId, int chefId)
        {
            // Adds player_round_id as a string between rule_id and chef_id.
            return new IEvent(
                "CHEF_ROOM_TIP_OPENED_IMPRESSION",
                new[]
                {
                    new Events("dish_id", dishId),
                    new Events("indicator", indicator),
                    new Events("percent", percent),
                    new Events("rule_id", ruleId),
                    new Events("player_round_id", playerRoundId),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Impression that is used to calculate CTR of chest skip button on CONTROLLER_FEATURED_DOCK_CHEST when chest is ready to be collected
        /// </summary>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="tierId">Id of the tier</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FEATURED_DOCK_CHEST_READY_TO_BE_COLLECTED_IMPRESSION" event</returns>
        public static IEvent CHEF_FEATURED_DOCK_CHEST_READY_TO_BE_COLLECTED_IMPRESSION(int indicator, int tierId, int chefId)
        {
            // indicator, tier_id and chef_id, all Int32.
            return new IEvent(
                "CHEF_FEATURED_DOCK_CHEST_READY_TO_BE_COLLECTED_IMPRESSION",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("tier_id", tierId),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Impression that is used to calculate CTR of chest skip button on CONTROLLER_TIERS_DOCK_BUTTON when chest is ready to be collected
        /// </summary>
        /// <param name="indicator">CONTROLLER_FROM_MAIN</param>
        /// <param name="tierId">Id of the tier</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TIERS_BUTTON_CHEST_READY_TO_BE_COLLECTED_IMPRESSION" event</returns>
        public static IEvent CHEF_TIERS_BUTTON_CHEST_READY_TO_BE_COLLECTED_IMPRESSION(int indicator, int tierId, int chefId)
        {
            // Same shape as the featured-dock variant, under its own name.
            return new IEvent(
                "CHEF_TIERS_BUTTON_CHEST_READY_TO_BE_COLLECTED_IMPRESSION",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("tier_id", tierId),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef flow notice: the free-form message string is sent under "message" with the Int32
        /// chef_id.
        /// </summary>
        public static IEvent CHEF_FLOW_NOTICE(string message, int chefId)
        {
            return new IEvent(
                "CHEF_FLOW_NOTICE",
                new[]
                {
                    new Events("message", message),
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// How to play panel clicked that page closed
        /// </summary>
        /// <param name="step">Step of the panel</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GOLDEN_PANTRY_TUTORIAL_STEP_CLICKED" event</returns>
        public static IEvent CHEF_GOLDEN_PANTRY_TUTORIAL_STEP_CLICKED(string step, int chefId)
        {
            // step is a string.
            return new IEvent(
                "CHEF_GOLDEN_PANTRY_TUTORIAL_STEP_CLICKED",
                new[]
                {
                    new Events("step", step),
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Chef chest directly collected via high chest reward popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_HOURLY_CHEST_COLLECTED_FROM_MAIN" event</returns>
        public static IEvent CHEF_HOURLY_CHEST_COLLECTED_FROM_MAIN(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_HOURLY_CHEST_COLLECTED_FROM_MAIN",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Chef Global Tab clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_GLOBAL_TAB_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_GLOBAL_TAB_CLICKED(int chefId)
        {
            // A single "chef_id"; the leaderboard tab and button events below share this shape.
            return new IEvent(
                "CHEF_LEADER_BOARD_GLOBAL_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Friends Tab clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_FRIENDS_TAB_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_FRIENDS_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_FRIENDS_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Class Tab clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_CLASS_TAB_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_CLASS_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_CLASS_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef invite friends clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_INVITE_FRIENDS_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_INVITE_FRIENDS_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_INVITE_FRIENDS_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef info button clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_INFO_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_INFO_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_INFO_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef X clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_EXIT_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_EXIT_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_EXIT_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Leader Board opened from the button in main Chef panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_OPENED_FROM_MAIN_PAGE" event</returns>
        public static IEvent CHEF_LEADER_BOARD_OPENED_FROM_MAIN_PAGE(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_OPENED_FROM_MAIN_PAGE",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Leader Board opened from the button in Chef tiers panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_OPENED_FROM_TIERS_MAP_PAGE" event</returns>
        public static IEvent CHEF_LEADER_BOARD_OPENED_FROM_TIERS_MAP_PAGE(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_OPENED_FROM_TIERS_MAP_PAGE",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Leader Board opened by a deep link
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_OPENED_FROM_DEEP_LINK" event</returns>
        public static IEvent CHEF_LEADER_BOARD_OPENED_FROM_DEEP_LINK(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_OPENED_FROM_DEEP_LINK",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Leader Board Banner clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_BANNER_CLICKED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_BANNER_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_LEADER_BOARD_BANNER_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Closest friend in board is seen without scrolling down
        /// </summary>
        /// <param name="indicator">CONTROLLER_CLOSEST_FRIEND_TIP</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_LEADER_BOARD_CLOSEST_FRIEND_TIP_OPENED" event</returns>
        public static IEvent CHEF_LEADER_BOARD_CLOSEST_FRIEND_TIP_OPENED(int indicator, int chefId)
        {
            // indicator and chef_id, both Int32.
            return new IEvent(
                "CHEF_LEADER_BOARD_CLOSEST_FRIEND_TIP_OPENED",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Garden is opened, and there is at least one ready ingredient
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_OPEN_WITH_READY_INGREDIENT_IMPRESSION" event</returns>
        public static IEvent CHEF_GARDEN_OPEN_WITH_READY_INGREDIENT_IMPRESSION(int chefId)
        {
            // A single "chef_id"; the garden events below share this shape.
            return new IEvent(
                "CHEF_GARDEN_OPEN_WITH_READY_INGREDIENT_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Garden button from dish page clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_BUTTON_FROM_DISH_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_BUTTON_FROM_DISH_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_BUTTON_FROM_DISH_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Garden button from missing ingredients popup clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_BUTTON_FROM_MENU_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_BUTTON_FROM_MENU_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_BUTTON_FROM_MENU_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Garden button from dish page clicked, but garden is not available cause no seeds
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_UNAVAILABLE_POPUP_SHOWED_IMPRESSION" event</returns>
        public static IEvent CHEF_GARDEN_UNAVAILABLE_POPUP_SHOWED_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_UNAVAILABLE_POPUP_SHOWED_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// (?) button clicked in garden
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_INFO_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_INFO_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_INFO_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Let's grow button on the info popup of the garden clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_INFO_LETS_GROW_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_INFO_LETS_GROW_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_INFO_LETS_GROW_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Up/Down clicked to expand seed panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEEDPANEL_OPENED_IMPRESSION" event</returns>
        public static IEvent CHEF_GARDEN_SEEDPANEL_OPENED_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEEDPANEL_OPENED_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// (?) button on selected seed clicked in seed panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEEDPANEL_SEED_INFO_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEEDPANEL_SEED_INFO_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEEDPANEL_SEED_INFO_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Plant button on selected seed clicked in seed info popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEED_PLANTING_POPUP_PLANT_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEED_PLANTING_POPUP_PLANT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEED_PLANTING_POPUP_PLANT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Plant button on selected seed clicked in panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEEDPANEL_SEED_PLANT_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEEDPANEL_SEED_PLANT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEEDPANEL_SEED_PLANT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Remove button on selected seed clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEEDPANEL_REMOVE_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEEDPANEL_REMOVE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEEDPANEL_REMOVE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Remove button on selected seed clicked and popup for removing appeared
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEED_INFO_POPUP_REMOVE_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEED_INFO_POPUP_REMOVE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEED_INFO_POPUP_REMOVE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Popup confirming removing of the seed appeared
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEED_REMOVE_POPUP_SHOWED_IMPRESSION" event</returns>
        public static IEvent CHEF_GARDEN_SEED_REMOVE_POPUP_SHOWED_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEED_REMOVE_POPUP_SHOWED_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Yes picked on the confirming popup of the removing seed
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_SEED_REMOVE_POPUP_YES_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_SEED_REMOVE_POPUP_YES_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_SEED_REMOVE_POPUP_YES_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// When garden is open with empty spaces, and the user opens it for the first time, a popup appear that explain this new feature. That popup is displayed
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_NEW_SPOT_POPUP_SHOWED_IMPRESSION" event</returns>
        public static IEvent CHEF_GARDEN_NEW_SPOT_POPUP_SHOWED_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_NEW_SPOT_POPUP_SHOWED_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When garden is open with empty spaces, and the user opens it for the first time, a popup appear that explain this new feature. Go plant button is clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_GARDEN_NEW_SPOT_POPUP_GO_PLANT_CLICKED" event</returns>
        public static IEvent CHEF_GARDEN_NEW_SPOT_POPUP_GO_PLANT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_GARDEN_NEW_SPOT_POPUP_GO_PLANT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Chef Dish Special Dish clicked to open namplate chest with donations
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_WITH_DONATIONS_NAMEPLATE_INFO_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_WITH_DONATIONS_NAMEPLATE_INFO_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_WITH_DONATIONS_NAMEPLATE_INFO_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Done Shuffling button clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_DONE_SHUFFLING_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_DONE_SHUFFLING_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_DONE_SHUFFLING_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// I'm sure button clicked. There were no shuffles used
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_IM_SURE_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_IM_SURE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_IM_SURE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// I'm sure button clicked. It was sheck that shuffles were used only partly, so the player received shuffles back
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_IM_SURE_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_IM_SURE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_IM_SURE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Close button clicked. It was sheck that shuffles were not used at all, so the popup appeared with message that no shuffles were used, and a possibility to close this popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_CLOSE_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_CLOSE_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_DIDNT_USE_ANY_SHUFFLES_CLOSE_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Close button clicked. It was sheck that shuffles were used only partly, so the popup appeared with message that some shuffles will be returned, and a possibility to close this popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_CLOSE_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_CLOSE_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SHUFFLE_DIDNT_USE_SOME_SHUFFLES_CLOSE_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Claim button clicked whether it be from rewards panel or special reward popup
        /// </summary>
        /// <param name="chefId">Id of Mission Schema</param>
        /// <returns>Event object for the "CHEF_CLAIM_MISSION_REWARDS_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_CLAIM_MISSION_REWARDS_BUTTON_CLICKED(int chefId)
        {
            // The value is sent under the "chef_id" key whatever id the caller passes.
            return new IEvent(
                "CHEF_CLAIM_MISSION_REWARDS_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Rewards opened from popup to seed on map
        /// </summary>
        /// <param name="chefId">Id of Mission Schema</param>
        /// <returns>Event object for the "CHEF_MISSION_INFO_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_MISSION_INFO_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id" key.
            return new IEvent(
                "CHEF_MISSION_INFO_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Impression SentToClient. Popup on the dish order page opened (Mission Progress popup (Tip for mission), opened from the mission progress tip and clickable)
        /// </summary>
        /// <param name="indicator">CONTROLLER_BENEFITS_TIP</param>
        /// <param name="playerRoundId">Id of the player round</param>
        /// <param name="chefId">Id of Mission Schema</param>
        /// <returns>Event object for the "CHEF_BCS_MISSIONS_PROGRESSION_TIP_READY_TO_COLLECT_IMPRESSION" event</returns>
        public static IEvent CHEF_BCS_MISSIONS_PROGRESSION_TIP_READY_TO_COLLECT_IMPRESSION(int indicator, string playerRoundId, int chefId)
        {
            // indicator (Int32), player_round_id (string), chef_id (Int32).
            return new IEvent(
                "CHEF_BCS_MISSIONS_PROGRESSION_TIP_READY_TO_COLLECT_IMPRESSION",
                new[]
                {
                    new Events("indicator", indicator),
                    new Events("player_round_id", playerRoundId),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// User clicked special tab header
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FEATURE_AREA_SPECIAL_TAB_CLICKED" event</returns>
        public static IEvent CHEF_FEATURE_AREA_SPECIAL_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FEATURE_AREA_SPECIAL_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// User clicked garden tab header
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FEATURE_AREA_GARDEN_TAB_CLICKED" event</returns>
        public static IEvent CHEF_FEATURE_AREA_GARDEN_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FEATURE_AREA_GARDEN_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// User clicked leaderboard tab header
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FEATURE_AREA_LEADERBOARD_TAB_CLICKED" event</returns>
        public static IEvent CHEF_FEATURE_AREA_LEADERBOARD_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FEATURE_AREA_LEADERBOARD_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// User clicked missions tab header
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_FEATURE_AREA_MISSION_TAB_CLICKED" event</returns>
        public static IEvent CHEF_FEATURE_AREA_MISSION_TAB_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_FEATURE_AREA_MISSION_TAB_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Opened friend page from other pages
        /// </summary>
        /// <param name="previousPage">Page previously opened</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INVENTORY_OPENED" event</returns>
        public static IEvent CHEF_INVENTORY_OPENED(string previousPage, int chefId)
        {
            // previousPage is a free string.
            return new IEvent(
                "CHEF_INVENTORY_OPENED",
                new[]
                {
                    new Events("previous_page", previousPage),
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Request ingredient Help button presssed from friend request popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_HELP_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_HELP_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id"; the request, pantry and trade-offer events below share this
            // shape.
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_HELP_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Help friends clicked in the monkey panel, that appears when there is less than 17 ingredients in your pantry
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_HELP_FRIENDS_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_HELP_FRIENDS_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_HELP_FRIENDS_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// All friends menu pressed first time in FB menu list
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_ALL_FRIENDS" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_ALL_FRIENDS(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_ALL_FRIENDS",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Friends that you gifted x ingredient filter bit 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_FRIENDS_I_GIFTED" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_FRIENDS_I_GIFTED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_FRIENDS_I_GIFTED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Friends that have x ingredient filter bit 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_HAVE_THIS_INGREDIENT" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_HAVE_THIS_INGREDIENT(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_FILTER_CHANGED_TO_HAVE_THIS_INGREDIENT",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Popup Impression
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_POPUP_IMPRESSION" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_POPUP_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_POPUP_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Request button from FB Friend entry
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_FROM_FRIEND_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_FROM_FRIEND_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_FROM_FRIEND_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Request button from FB Friend entry
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_REQUEST_VIA_FACEBOOK_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_INGREDIENT_REQUEST_VIA_FACEBOOK_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_REQUEST_VIA_FACEBOOK_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Opened ingredient card by click
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_INGREDIENT_CLICKED" event</returns>
        public static IEvent CHEF_PANTRY_INGREDIENT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_INGREDIENT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Pantry Page is Shown
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_PANTRY_PAGE_IMPRESSION" event</returns>
        public static IEvent CHEF_PANTRY_PAGE_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_PANTRY_PAGE_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Trade Offer Tooltip Shown
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TOOLTIP_SHOWN" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TOOLTIP_SHOWN(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TOOLTIP_SHOWN",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Trade Offer Tooltip Clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TOOLTIP_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TOOLTIP_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TOOLTIP_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// keep it chosen on popups asking if you are sure to send ingredient from trade offer 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_KEEP_IT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_KEEP_IT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_KEEP_IT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Send anyway chosen on popups asking if you are sure to send ingredient from trade offer 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_SEND_ANYWAY_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_SEND_ANYWAY_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TRYING_TO_SEND_INGREDIENT_FROM_TRADE_OFFER_SEND_ANYWAY_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Stay clicked on the popups asking if you are sure to close trade offer menu 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_STAY_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_STAY_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_STAY_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Leave clicked on the popup asking if you are sure to close trade offer menu 
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_LEAVE_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_LEAVE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_TRYING_TO_CLOSE_TRADER_OFFER_POPUP_LEAVE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Sending new offer to remote server - continue clicked on the window with two selected ingredients
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_CHOOSE_GIFT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_CHOOSE_GIFT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_CHOOSE_GIFT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Maybe later chosen on the popup showing the offer appeared when it is possible to send it
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_MAYBE_LATER_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_MAYBE_LATER_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_MAYBE_LATER_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Prompt is shown when user comes back with two ingredients + wants to choose 1 right away
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_GIFT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_GIFT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_GIFT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Prompt is shown when user comes back with two ingredients + maybe later
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_2_INGREDIENTS_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Prompt is shown when user comes back with one ingredient + wants to choose 1 right away
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_GIFT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_GIFT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_GIFT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Prompt is shown when user comes back with one ingredient + maybe later
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_1_INGREDIENT_CHOOSE_REWARD_POPUP_NO_THANKS_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Confirmation message
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_STAY_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_STAY_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_STAY_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Leave
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_LEAVE_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_LEAVE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_CHOOSE_REWARD_POPUP_ARE_YOU_SURE_POPUP_LEAVE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Show the very first congratulations popup for 2 ingredients
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_SHOWN" event</returns>
        public static IEvent CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_SHOWN(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_SHOWN",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Collect reward is clicked in congratulations popup for 2 ingredients
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_COLLECT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_COLLECT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_2_INGREDIENTS_CONGRATULATIONS_POPUP_COLLECT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Popup appears to the user who received ingredients but refused to create new offers (After username and friend search were blocked per 24 hours)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_SHOWN" event</returns>
        public static IEvent CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_SHOWN(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_SHOWN",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Collect reward is clicked after 24 hours when you receive ingredient + you were not given a chance to pick one ingredient to give away
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_COLLECT_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_COLLECT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_1_INGREDIENT_CONGRATULATIONS_POPUP_COLLECT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// A new row 🤝 in Furnace Top Menu. Tutorial arrow and indication that trading is available
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_INDICATION_SHOWN" event</returns>
        public static IEvent CHEF_TRADE_OFFER_INDICATION_SHOWN(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_INDICATION_SHOWN",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// User opened Trader Offer Panel by clicking on the tutorial in menu. We can use it to measure ctr of the indication
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_TRADE_OFFER_INDICATION_CLICKED" event</returns>
        public static IEvent CHEF_TRADE_OFFER_INDICATION_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_TRADE_OFFER_INDICATION_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }
        
        
        /// <summary>
        /// Select all button clicked in plant select all mode
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_BULK_PLANT_SELECT_ALL_CLICKED" event</returns>
        public static IEvent CHEF_BULK_PLANT_SELECT_ALL_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_BULK_PLANT_SELECT_ALL_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Done button clicked in plant select all mode
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_BULK_PLANT_DONE_CLICKED" event</returns>
        public static IEvent CHEF_BULK_PLANT_DONE_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_BULK_PLANT_DONE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Send button clicked from friend profile page
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SEND_FRIEND_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_SEND_FRIEND_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SEND_FRIEND_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Send button from FB Friend entry
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SEND_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_SEND_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SEND_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }


        /// <summary>
        /// Trading menu opened from FR panel
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "FRIEND_CENTER_BARTER_MENU_SEND" event</returns>
        public static IEvent FRIEND_CENTER_BARTER_MENU_SEND(int chefId)
        {
            // The name has no CHEF_ prefix, but the payload is still the single "chef_id" key.
            return new IEvent(
                "FRIEND_CENTER_BARTER_MENU_SEND",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// All friends menu pressed first time in Send menu list
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_ALL_FRIENDS" event</returns>
        public static IEvent CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_ALL_FRIENDS(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_ALL_FRIENDS",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Friends that you gifted x ingredient filter bit
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_FAVORITE_TRADERS" event</returns>
        public static IEvent CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_FAVORITE_TRADERS(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_FAVORITE_TRADERS",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Friends that have x ingredient filter bit
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_CAN_STORE_IT_IN_PANTRY" event</returns>
        public static IEvent CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_CAN_STORE_IT_IN_PANTRY(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_INGREDIENT_SEND_FRIENDS_FILTER_CHANGED_TO_CAN_STORE_IT_IN_PANTRY",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Request button clicked from friend profile page
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_REQUEST_BUTTON_CLICKED" event</returns>
        public static IEvent CHEF_REQUEST_BUTTON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_REQUEST_BUTTON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        
        /// <summary>
        /// Close button clicked in popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_CLOSE_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_CLOSE_CLICKED(int chefId)
        {
            // A single "chef_id"; the stamp card events below share this shape.
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_CLOSE_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Video button clicked in popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_VIDEO_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_VIDEO_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_VIDEO_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// Exit button is clicked in timer popup
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_TIMER_POPUP_EXIT_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_TIMER_POPUP_EXIT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_TIMER_POPUP_EXIT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you receive special dish and there is a message that you have to collect at least 1 gift (popup id = ChefPopupNames.STAMP_CARD_GIFT_RECEIVED_POPUP)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you receive special dish and there is a message that you have to collect at least 1 gift appeared (popup id = ChefPopupNames.STAMP_CARD_GIFT_RECEIVED_POPUP)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_VIEWED_IMPRESSION" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_VIEWED_IMPRESSION(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_POPUP_GIFT_VIEWED_IMPRESSION",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you receive special dish and See ingredients clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_KITCHEN_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_KITCHEN_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_KITCHEN_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you receive special dish and there is a message that you have to gatherd X out of Y components to get to next milestone (popup id = ChefPopupNames.STAMP_CARD_MOVING_TO_NEXT_MILESTONE_POPUP)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_MOVING_TO_NEXT_MILESTONE_POPUP" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_MOVING_TO_NEXT_MILESTONE_POPUP(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_MOVING_TO_NEXT_MILESTONE_POPUP",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you receive special dish and there is a message that there are some rewards for each milestone (popup id = ChefPopupNames.STAMP_CARD_MILESTONE_REWARD_POPUP)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_MILESTONE_REWARD" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_MILESTONE_REWARD(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_MILESTONE_REWARD",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When you have not collected enough ingredients and the dish in not available yet and instead dish artwork is shown and the dish is going to be available in some days
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_COMING_SOON_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_COMING_SOON_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_GO_FROM_COMING_SOON_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// When all components are collected and the dish is available for making (popup id = ChefPopupNames.STAMP_CARD_DISH_AVAILABLE_POPUP)
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_ALL_COOKED_POPUP" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_ALL_COOKED_POPUP(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_ALL_COOKED_POPUP",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }

        /// <summary>
        /// See ingredient clicked
        /// </summary>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <returns>Event object for the "CHEF_SPECIAL_DISH_STAMP_CARD_SEE_INGREDIENTS_CLICKED" event</returns>
        public static IEvent CHEF_SPECIAL_DISH_STAMP_CARD_SEE_INGREDIENTS_CLICKED(int chefId)
        {
            // A single "chef_id".
            return new IEvent(
                "CHEF_SPECIAL_DISH_STAMP_CARD_SEE_INGREDIENTS_CLICKED",
                new[]
                {
                    new Events("chef_id", chefId)
                }
            );
        }




        /// <summary>
        /// Game reload was called
        /// </summary>
        /// <returns>Event object for the "ROOM_RELOAD" event</returns>
        public static IEvent ROOM_RELOAD()
        {
            // Parameterless; shared empty array.
            return new IEvent(
                "ROOM_RELOAD",
                EmptyArray
            );
        }


        /// <summary>
        /// Time from opening Gift Center PTK button to Gift Center being opened
        /// </summary>
        /// <param name="startOpeningGcToGcStartLoadingContentSec">Seconds it took to get config from click to starting loading actual content</param>
        /// <param name="gcStartLoadingContentToGcOpenedSec">Seconds it took to load and display content from StartLoadingContent method being called until content is displayed to player</param>
        /// <param name="seconds">Total seconds from Gift Center opening trigger (usually clicked on PTK button) to Gift Center opened and fully displayed</param>
        /// <returns>Event object for the "GIFT_CENTER_OPENING_DURATION" event</returns>
        public static IEvent GIFT_CENTER_OPENING_DURATION(float startOpeningGcToGcStartLoadingContentSec, float gcStartLoadingContentToGcOpenedSec, float seconds)
        {
            // The three durations are sent separately and are not checked to add up. For example,
            // 0.4 and 1.1 would normally come with a total near 1.5, but any value is accepted.
            return new IEvent(
                "GIFT_CENTER_OPENING_DURATION",
                new[]
                {
                    new Events("start_opening_gc_to_gc_start_loading_content_sec", startOpeningGcToGcStartLoadingContentSec),
                    new Events("gc_start_loading_content_to_gc_opened_sec", gcStartLoadingContentToGcOpenedSec),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Chef opening full event.
        /// Time from opening Chef PTK button to Chef being opened immediately after Chef tutorial has been closed (i.e. time including waiting for tutorial animation)
        /// </summary>
        /// <param name="downloadedResourcesCount">The number of Chef-related Addressables that were downloaded during this load</param>
        /// <param name="totalResourcesCount">Total number of Chef-related Addressables</param>
        /// <param name="allResourcesCached">Whether all of the Addressables were already downloaded or not</param>
        /// <param name="resourcesDownloadingDurationSec">Time (in seconds) that was needed to download Chef-related assets. -1 in cases when assets were already cached</param>
        /// <param name="cpuLoadingDurationSec">Time (in seconds) that was needed to load, deserialize and display Chef</param>
        /// <param name="apiRequestsDurationSec">Time (in seconds) that was needed to download and display Chef JSON</param>
        /// <param name="openedInsteadOfMap">Whether the Chef was opened instead of map scene</param>
        /// <param name="tutorialActive">Whether Chef tutorial is active (if it is, user had to close the Chef tutorial window before the Chef resources were loaded and user can continue using the app after that)</param>
        /// <param name="chefLink">Link to Chef source code files by Chef version</param>
        /// <param name="openedChefPage">Which page of Chef was opened when user opened Chef</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <param name="seconds">Time (in seconds) that was needed to download and display Chef being needed after Chef tutorial window is closed</param>
        /// <returns>Event object for the "CHEF_OPENING_DURATION" event</returns>
        public static IEvent CHEF_OPENING_DURATION(int downloadedResourcesCount, int totalResourcesCount, bool allResourcesCached, float resourcesDownloadingDurationSec, float cpuLoadingDurationSec, float apiRequestsDurationSec, bool openedInsteadOfMap, bool tutorialActive, string chefLink, string openedChefPage, int chefId, float seconds)
        {
            // Twelve values in parameter order. resources_downloading_duration_sec may be -1 for
            // cached assets, and this method passes that sentinel through unchanged.
            // all_resources_cached is not derived from the counts here.
            return new IEvent(
                "CHEF_OPENING_DURATION",
                new[]
                {
                    new Events("downloaded_resources_count", downloadedResourcesCount),
                    new Events("total_resources_count", totalResourcesCount),
                    new Events("all_resources_cached", allResourcesCached),
                    new Events("resources_downloading_duration_sec", resourcesDownloadingDurationSec),
                    new Events("cpu_loading_duration_sec", cpuLoadingDurationSec),
                    new Events("api_requests_duration_sec", apiRequestsDurationSec),
                    new Events("opened_instead_of_map", openedInsteadOfMap),
                    new Events("tutorial_active", tutorialActive),
                    new Events("chef_link", chefLink),
                    new Events("opened_chef_page", openedChefPage),
                    new Events("chef_id", chefId),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Chef page switching event.
        /// Time from switching Chef tab (Dishes, Pantry, TierMap, LeaderBoard, Bounty, Store or any other) to Chef fully loaded. Will be sent only when chef was opened before switching page
        /// </summary>
        /// <param name="downloadedResourcesCount">The number of Chef-related Addressables that were downloaded during this load</param>
        /// <param name="totalResourcesCount">Total number of Chef-related Addressables</param>
        /// <param name="allResourcesCached">Whether all of the Addressables were already downloaded or not</param>
        /// <param name="resourcesDownloadingDurationSec">Time (in seconds) that was needed to download Chef-related assets. -1 in cases when assets were already cached</param>
        /// <param name="cpuLoadingDurationSec">Time (in seconds) that was needed to load, deserialize and display Chef</param>
        /// <param name="apiRequestsDurationSec">Time (in seconds) that was needed to download and display Chef JSON</param>
        /// <param name="fromPage">Page previously opened</param>
        /// <param name="openedChefPage">Which page of Chef was opened when user opened Chef</param>
        /// <param name="chefId">Id of Chef Schema</param>
        /// <param name="seconds">Time (in seconds) that was needed to open Chef target page after switching</param>
        /// <returns>Event object for the "CHEF_PAGE_SWITCHED" event</returns>
        public static IEvent CHEF_PAGE_SWITCHED(int downloadedResourcesCount, int totalResourcesCount, bool allResourcesCached, float resourcesDownloadingDurationSec, float cpuLoadingDurationSec, float apiRequestsDurationSec, string fromPage, string openedChefPage, int chefId, float seconds)
        {
            // Shares the resource and timing keys with CHEF_OPENING_DURATION, and adds from_page
            // in place of the two bool flags.
            return new IEvent(
                "CHEF_PAGE_SWITCHED",
                new[]
                {
                    new Events("downloaded_resources_count", downloadedResourcesCount),
                    new Events("total_resources_count", totalResourcesCount),
                    new Events("all_resources_cached", allResourcesCached),
                    new Events("resources_downloading_duration_sec", resourcesDownloadingDurationSec),
                    new Events("cpu_loading_duration_sec", cpuLoadingDurationSec),
                    new Events("api_requests_duration_sec", apiRequestsDurationSec),
                    new Events("from_page", fromPage),
                    new Events("opened_chef_page", openedChefPage),
                    new Events("chef_id", chefId),
                    new Events("seconds", seconds)
                }
            );
        }

        /// <summary>
        /// Time elapsed since user pressed the store button on the map until store opened
        /// </summary>
        /// <param name="storeTab">Store tab with special items that opens by default when the user first taps the Store button</param>
        /// <param name="seconds">Time (in seconds) that was needed to open the Store with default tab</param>
        /// <returns>Event object for the "TILE_STORE_OPENING_DURATION" event</returns>
        public static IEvent TILE_STORE_OPENING_DURATION(string storeTab, float seconds)
        {
            // store_tab is a free string; seconds is float.
            return new IEvent(
                "TILE_STORE_OPENING_DURATION",
                new[]
                {
                    new Events("store_tab", storeTab),
                    new Events("seconds", seconds)
                }
            );
        }
        
        
        /// <summary>
        /// Time elapsed since user clicked store tab until start of store tab open animation
        /// </summary>
        /// <param name="storeTab">Store tab to which store was switching</param>
        /// <param name="seconds">Time (in seconds) that was needed to open the Store with default tab</param>
        /// <returns>Event object for the "TILE_STORE_TAB_SWITCHING_DURATION" event</returns>
        public static IEvent TILE_STORE_TAB_SWITCHING_DURATION(string storeTab, float seconds)
        {
            // Same keys as TILE_STORE_OPENING_DURATION, so only the event name separates opening
            // from tab switching.
            return new IEvent(
                "TILE_STORE_TAB_SWITCHING_DURATION",
                new[]
                {
                    new Events("store_tab", storeTab),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Postcard was clicked to transfer to the city
        /// </summary>
        /// <param name="performanceCityId">id of the city, that user clicked to opwn</param>
        /// <param name="seconds">seconds from clicking on city button till the event</param>
        /// <returns>Event object for the "CITY_POSTCARD_CLICKED" event</returns>
        public static IEvent CITY_POSTCARD_CLICKED(int performanceCityId, float seconds)
        {
            // performance_city_id is Int32.
            return new IEvent(
                "CITY_POSTCARD_CLICKED",
                new[]
                {
                    new Events("performance_city_id", performanceCityId),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// City resources has just been downloaded
        /// </summary>
        /// <param name="performanceCityId">id of the city, that user clicked to opwn</param>
        /// <param name="seconds">seconds from clicking till the event</param>
        /// <returns>Event object for the "CITY_RES_DOWNLOADED" event</returns>
        public static IEvent CITY_RES_DOWNLOADED(int performanceCityId, float seconds)
        {
            // Same shape as CITY_POSTCARD_CLICKED.
            return new IEvent(
                "CITY_RES_DOWNLOADED",
                new[]
                {
                    new Events("performance_city_id", performanceCityId),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// City has just been opened
        /// </summary>
        /// <param name="seconds">seconds from clicking on city button till the event</param>
        /// <returns>Event object for the "CITY_OPENED" event</returns>
        public static IEvent CITY_OPENED(float seconds)
        {
            // A single float "seconds".
            return new IEvent(
                "CITY_OPENED",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// CITY_FREEZE_TIME
        /// </summary>
        /// <param name="seconds">Time that took to open the city scene (time since the event started)</param>
        /// <returns>Event object for the "CITY_FREEZE_TIME" event</returns>
        public static IEvent CITY_FREEZE_TIME(float seconds)
        {
            // A single float "seconds".
            return new IEvent(
                "CITY_FREEZE_TIME",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }
        

        /// <summary>
        /// Payment initiated till first payment required step metric
        /// </summary>
        /// <param name="seconds">Time (in seconds) that was needed to go through buying path until first payment required action</param>
        /// <returns>Event object for the "PAYMENT_DURATION" event</returns>
        public static IEvent PAYMENT_DURATION(float seconds)
        {
            // A single float "seconds".
            return new IEvent(
                "PAYMENT_DURATION",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Cards are created for the first time
        /// </summary>
        /// <param name="seconds">Time (in seconds) that was needed to open Bingo with default tab</param>
        /// <returns>Event object for the "BINGO_CARDS_CREATED" event</returns>
        public static IEvent BINGO_CARDS_CREATED(float seconds)
        {
            // A single float "seconds".
            return new IEvent(
                "BINGO_CARDS_CREATED",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Server confirmed that Bingo cards are active for player
        /// </summary>
        /// <param name="seconds">Time (in seconds) that was needed to open Bingo with default tab</param>
        /// <returns>Event object for the "BINGO_CARDS_ACTIVATED" event</returns>
        public static IEvent BINGO_CARDS_ACTIVATED(float seconds)
        {
            // A single float "seconds".
            return new IEvent(
                "BINGO_CARDS_ACTIVATED",
                new[]
                {
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Store state is opening
        /// </summary>
        /// <param name="storeContext">The store was opened from specific symbol where triggered controller name from the reinforcement gainText was sent</param>
        /// <param name="storeTab">Store tab with special items that opens by default when the user first taps the Store button</param>
        /// <returns>Event object for the "STORE_IS_OPENING" event</returns>
        public static IEvent STORE_IS_OPENING(string storeContext, string storeTab)
        {
            // Both context and tab are free strings.
            return new IEvent(
                "STORE_IS_OPENING",
                new[]
                {
                    new Events("store_context", storeContext),
                    new Events("store_tab", storeTab)
                }
            );
        }

        /// <summary>
        /// Store state is closing
        /// </summary>
        /// <returns>Event object for the "STORE_IS_CLOSING" event</returns>
        public static IEvent STORE_IS_CLOSING()
        {
            // Parameterless; shared empty array. The store-update events below that take no values
            // also use it.
            return new IEvent(
                "STORE_IS_CLOSING",
                EmptyArray
            );
        }


        /// <summary>
        /// Store shown with error
        /// </summary>
        /// <param name="storeContext">The store was opened from specific symbol where triggered controller name from the reinforcement gainText was sent</param>
        /// <returns>Event object for the "STORE_IS_SHOWN_WITH_ERROR" event</returns>
        public static IEvent STORE_IS_SHOWN_WITH_ERROR(string storeContext)
        {
            // A single "store_context" string.
            return new IEvent(
                "STORE_IS_SHOWN_WITH_ERROR",
                new[]
                {
                    new Events("store_context", storeContext)
                }
            );
        }

        /// <summary>
        /// Store tab is clicked
        /// </summary>
        /// <param name="storeTab">Store tab name that user clicked</param>
        /// <returns>Event object for the "STORE_TAB_CLICKED" event</returns>
        public static IEvent STORE_TAB_CLICKED(string storeTab)
        {
            // A single "store_tab" string.
            return new IEvent(
                "STORE_TAB_CLICKED",
                new[]
                {
                    new Events("store_tab", storeTab)
                }
            );
        }

        /// <summary>
        /// Request for each a entered open store by transiting between square on map, move, start
        /// </summary>
        /// <param name="storeTab">Store tab name that user clicked</param>
        /// <returns>Event object for the "STORE_TAB_SWITCH_EVENT_RECEIVED" event</returns>
        public static IEvent STORE_TAB_SWITCH_EVENT_RECEIVED(string storeTab)
        {
            // The same key as STORE_TAB_CLICKED.
            return new IEvent(
                "STORE_TAB_SWITCH_EVENT_RECEIVED",
                new[]
                {
                    new Events("store_tab", storeTab)
                }
            );
        }


        /// <summary>
        /// Store tab is changing
        /// </summary>
        /// <param name="storeTabFrom">Store tab name from which user is switching</param>
        /// <param name="storeTabTo">Store tab name to which user is switching</param>
        /// <returns>Event object for the "STORE_TAB_IS_CHANGING" event</returns>
        public static IEvent STORE_TAB_IS_CHANGING(string storeTabFrom, string storeTabTo)
        {
            // The from and to tabs are not checked to differ.
            return new IEvent(
                "STORE_TAB_IS_CHANGING",
                new[]
                {
                    new Events("store_tab_from", storeTabFrom),
                    new Events("store_tab_to", storeTabTo)
                }
            );
        }

        /// <summary>
        /// Store is updating on user tire change
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_ON_CHANGED_USER_TIER" event</returns>
        public static IEvent STORE_IS_UPDATING_ON_CHANGED_USER_TIER()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_ON_CHANGED_USER_TIER",
                EmptyArray
            );
        }

        /// <summary>
        /// Store is updating on status boost expired
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_STATUS_BOOST_EXPIRED" event</returns>
        public static IEvent STORE_IS_UPDATING_STATUS_BOOST_EXPIRED()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_STATUS_BOOST_EXPIRED",
                EmptyArray
            );
        }

        /// <summary>
        /// Store is updating after purchase
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_AFTER_PURCHASE" event</returns>
        public static IEvent STORE_IS_UPDATING_AFTER_PURCHASE()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_AFTER_PURCHASE",
                EmptyArray
            );
        }

        /// <summary>
        /// Store is updating on sale timer expired
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_ON_SALE_TIMER_EXPIRED" event</returns>
        public static IEvent STORE_IS_UPDATING_ON_SALE_TIMER_EXPIRED()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_ON_SALE_TIMER_EXPIRED",
                EmptyArray
            );
        }

        /// <summary>
        /// Store is updating on changed store tab
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_ON_CHANGED_TAB" event</returns>
        public static IEvent STORE_IS_UPDATING_ON_CHANGED_TAB()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_ON_CHANGED_TAB",
                EmptyArray
            );
        }

        /// <summary>
        /// On failed to initiate transaction , got error from server when there wasn't marketOrderVerificationResult in response.
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_ON_INITIATE_TRANSACTION_FAILED" event</returns>
        public static IEvent STORE_IS_UPDATING_ON_INITIATE_TRANSACTION_FAILED()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_ON_INITIATE_TRANSACTION_FAILED",
                EmptyArray
            );
        }

        /// <summary>
        /// Store balance is updating on expired boost
        /// </summary>
        /// <returns>Event object for the "STORE_BALANCE_IS_UPDATING_ON_EXPIRED_BOOST" event</returns>
        public static IEvent STORE_BALANCE_IS_UPDATING_ON_EXPIRED_BOOST()
        {
            // Parameterless.
            return new IEvent(
                "STORE_BALANCE_IS_UPDATING_ON_EXPIRED_BOOST",
                EmptyArray
            );
        }

        /// <summary>
        /// Store balance is updating on payment complete
        /// </summary>
        /// <param name="storeTab">Current store tab</param>
        /// <returns>Event object for the "STORE_BALANCE_IS_UPDATING_ON_PAYMENT_COMPLETE" event</returns>
        public static IEvent STORE_BALANCE_IS_UPDATING_ON_PAYMENT_COMPLETE(string storeTab)
        {
            // A single "store_tab" string.
            return new IEvent(
                "STORE_BALANCE_IS_UPDATING_ON_PAYMENT_COMPLETE",
                new[]
                {
                    new Events("store_tab", storeTab)
                }
            );
        }

        /// <summary>
        /// Store is opened and tab is shown, impression
        /// </summary>
        /// <param name="storeTabContext">The tab was with true updateTabContext</param>
        /// <returns>Event object for the "STORE_IS_OPENED_AND_TAB_IS_SHOWN_IMPRESSION" event</returns>
        public static IEvent STORE_IS_OPENED_AND_TAB_IS_SHOWN_IMPRESSION(string storeTabContext)
        {
            // A single "store_tab_context" string.
            return new IEvent(
                "STORE_IS_OPENED_AND_TAB_IS_SHOWN_IMPRESSION",
                new[]
                {
                    new Events("store_tab_context", storeTabContext)
                }
            );
        }

        /// <summary>
        /// Store tab is changed and shown, impression
        /// </summary>
        /// <param name="storeTabContext">The tab was with true updateTabContext</param>
        /// <returns>Event object for the "STORE_TAB_IS_CHANGED_AND_SHOWN_IMPRESSION" event</returns>
        public static IEvent STORE_TAB_IS_CHANGED_AND_SHOWN_IMPRESSION(string storeTabContext)
        {
            // The same key as STORE_IS_OPENED_AND_TAB_IS_SHOWN_IMPRESSION.
            return new IEvent(
                "STORE_TAB_IS_CHANGED_AND_SHOWN_IMPRESSION",
                new[]
                {
                    new Events("store_tab_context", storeTabContext)
                }
            );
        }

        /// <summary>
        /// Event fires on monitoring events: 1) When he money offer has been Free for 10 minutes since he last claimed it (see the freebie section). 2) When the Free offer has been claimed (I expect this is already implemented)
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_ON_UNAVAILABLE_OR_EXPIRED_FREEBIE" event</returns>
        public static IEvent STORE_IS_UPDATING_ON_UNAVAILABLE_OR_EXPIRED_FREEBIE()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_ON_UNAVAILABLE_OR_EXPIRED_FREEBIE",
                EmptyArray
            );
        }

        /// <summary>
        /// Updating store to show video ads tile
        /// </summary>
        /// <returns>Event object for the "STORE_IS_UPDATING_TO_SHOW_VIDEO_ADS_TILE" event</returns>
        public static IEvent STORE_IS_UPDATING_TO_SHOW_VIDEO_ADS_TILE()
        {
            // Parameterless.
            return new IEvent(
                "STORE_IS_UPDATING_TO_SHOW_VIDEO_ADS_TILE",
                EmptyArray
            );
        }


        /// <summary>
        /// Ready state is sent to socket server
        /// </summary>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_NOTIFY_READY_SENT" event</returns>
        public static IEvent BIG_WIN_JACKPOT_NOTIFY_READY_SENT()
        {
            // Parameterless.
            return new IEvent(
                "BIG_WIN_JACKPOT_NOTIFY_READY_SENT",
                EmptyArray
            );
        }


        /// <summary>
        /// Big win jackpot update is received from sfs server
        /// </summary>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_UPDATE_RECEIVED" event</returns>
        public static IEvent BIG_WIN_JACKPOT_UPDATE_RECEIVED()
        {
            // Parameterless.
            return new IEvent(
                "BIG_WIN_JACKPOT_UPDATE_RECEIVED",
                EmptyArray
            );
        }

        /// <summary>
        /// Win message is received from sfs server
        /// </summary>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_WINNER_RECEIVED" event</returns>
        public static IEvent BIG_WIN_JACKPOT_WINNER_RECEIVED()
        {
            // Parameterless.
            return new IEvent(
                "BIG_WIN_JACKPOT_WINNER_RECEIVED",
                EmptyArray
            );
        }


        /// <summary>
        /// Win Info message is recieved from sfs server
        /// </summary>
        /// <param name="modeId">Mode id received from sfs server</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_INFO_CLICKED" event</returns>
        public static IEvent BIG_WIN_JACKPOT_INFO_CLICKED(int modeId)
        {
            // mode_id is Int32; the jackpot animation events below share this single-key shape.
            return new IEvent(
                "BIG_WIN_JACKPOT_INFO_CLICKED",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }
        
        
        /// <summary>
        /// Player clicked the Force stop button
        /// </summary>
        /// <param name="modeId">Mode id received from sfs server</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_STOP_CLICKED" event</returns>
        public static IEvent BIG_WIN_JACKPOT_STOP_CLICKED(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_STOP_CLICKED",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }


        /// <summary>
        /// Zeppelin wheel animation is woulds be played
        /// </summary>
        /// <param name="modeId">First mode id that was used and last win mode id may vary from each other</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_ZEPPELIN_WHEEL_ANIMATION" event</returns>
        public static IEvent BIG_WIN_JACKPOT_ZEPPELIN_WHEEL_ANIMATION(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_ZEPPELIN_WHEEL_ANIMATION",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }

        /// <summary>
        /// Round summary animation would be played
        /// </summary>
        /// <param name="modeId">Mode id that was resolved by the state fetcher</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_ROUND_SUMMARY_ANIMATION" event</returns>
        public static IEvent BIG_WIN_JACKPOT_ROUND_SUMMARY_ANIMATION(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_ROUND_SUMMARY_ANIMATION",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }

        /// <summary>
        /// Win indicator reset animation is played
        /// </summary>
        /// <param name="modeId">Mode id that was resolved by the state fetcher</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_INDICATOR_RESET_ANIMATION" event</returns>
        public static IEvent BIG_WIN_JACKPOT_INDICATOR_RESET_ANIMATION(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_INDICATOR_RESET_ANIMATION",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }

        /// <summary>
        /// Win indicator show animation played
        /// </summary>
        /// <param name="modeId">Mode id that was resolved by the state fetcher</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_INDICATOR_SHOW_ANIMATION" event</returns>
        public static IEvent BIG_WIN_JACKPOT_INDICATOR_SHOW_ANIMATION(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_INDICATOR_SHOW_ANIMATION",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }

        /// <summary>
        /// Win indicator hide animation played
        /// </summary>
        /// <param name="modeId">Mode id that was resolved by the state fetcher</param>
        /// <returns>Event object for the "BIG_WIN_JACKPOT_INDICATOR_HIDE_ANIMATION" event</returns>
        public static IEvent BIG_WIN_JACKPOT_INDICATOR_HIDE_ANIMATION(int modeId)
        {
            // A single Int32 "mode_id".
            return new IEvent(
                "BIG_WIN_JACKPOT_INDICATOR_HIDE_ANIMATION",
                new[]
                {
                    new Events("mode_id", modeId)
                }
            );
        }


        /// <summary>
        /// User clicked Edit profile button
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "USER_PROFILE_EDIT_PROFILE_BUTTON_CLICKED" event</returns>
        public static IEvent USER_PROFILE_EDIT_PROFILE_BUTTON_CLICKED(int sourceId)
        {
            // source_id is an Int32 code; the profile events below share this shape.
            return new IEvent(
                "USER_PROFILE_EDIT_PROFILE_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// User clicked Set (Edit) Your Profile button
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "SET_YOUR_PROFILE_SET_BUTTON_CLICKED" event</returns>
        public static IEvent SET_YOUR_PROFILE_SET_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "SET_YOUR_PROFILE_SET_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// User clicked Show me button
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "YOUR_PERSONALIZED_PROFILE_SHOW_ME_BUTTON_CLICKED" event</returns>
        public static IEvent YOUR_PERSONALIZED_PROFILE_SHOW_ME_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "YOUR_PERSONALIZED_PROFILE_SHOW_ME_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// User clicked Later button
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "YOUR_PERSONALIZED_PROFILE_LATER_BUTTON_CLICKED" event</returns>
        public static IEvent YOUR_PERSONALIZED_PROFILE_LATER_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "YOUR_PERSONALIZED_PROFILE_LATER_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// User clicked on the button to edit email
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "EDIT_EMAIL_BUTTON_CLICKED" event</returns>
        public static IEvent EDIT_EMAIL_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_EMAIL_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// User clicked on the button to submit email
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "EDIT_EMAIL_SUBMIT_BUTTON_CLICKED" event</returns>
        public static IEvent EDIT_EMAIL_SUBMIT_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_EMAIL_SUBMIT_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// User clicked on the button to check email
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "EDIT_EMAIL_CHECK_YOUR_EMAIL_BUTTON_CLICKED" event</returns>
        public static IEvent EDIT_EMAIL_CHECK_YOUR_EMAIL_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_EMAIL_CHECK_YOUR_EMAIL_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// Social connect popup is closed without connection
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "SOCIAL_CONNECT_POPUP_CLOSED_IMPRESSION" event</returns>
        public static IEvent SOCIAL_CONNECT_POPUP_CLOSED_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "SOCIAL_CONNECT_POPUP_CLOSED_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Intro popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "INTRO_POPUP_IMPRESSION" event</returns>
        public static IEvent INTRO_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "INTRO_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Set your profile popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "SET_YOUR_PROFILE_POPUP_IMPRESSION" event</returns>
        public static IEvent SET_YOUR_PROFILE_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "SET_YOUR_PROFILE_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Your Personalised Profile popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "YOUR_PERSONALIZED_PROFILE_POPUP_IMPRESSION" event</returns>
        public static IEvent YOUR_PERSONALIZED_PROFILE_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "YOUR_PERSONALIZED_PROFILE_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Profile popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_PROFILE_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_PROFILE_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_PROFILE_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Avater popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_AVATAR_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_AVATAR_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_AVATAR_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Name popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_NAME_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_NAME_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_NAME_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Country popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_COUNTRY_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_COUNTRY_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_COUNTRY_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Email popup is shown to the player with request of showing
        /// </summary>
        /// <param name="firstTime">1 - for set email 2 - for check email</param>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_EMAIL_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_EMAIL_POPUP_IMPRESSION(bool firstTime, int sourceId)
        {
            // first_time is sent as a boxed bool.
            return new IEvent(
                "EDIT_EMAIL_POPUP_IMPRESSION",
                new[]
                {
                    new Events("first_time", firstTime),
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Gender popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_GENDER_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_GENDER_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_GENDER_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Edit Birthdate popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "EDIT_BIRTHDATE_POPUP_IMPRESSION" event</returns>
        public static IEvent EDIT_BIRTHDATE_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "EDIT_BIRTHDATE_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Check Your Email popup is shown to the player with request of showing
        /// </summary>
        /// <param name="sourceId">Place where showed popup</param>
        /// <returns>Event object for the "CHECK_YOUR_EMAIL_POPUP_IMPRESSION" event</returns>
        public static IEvent CHECK_YOUR_EMAIL_POPUP_IMPRESSION(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "CHECK_YOUR_EMAIL_POPUP_IMPRESSION",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }


        /// <summary>
        /// Open Friend User Profile button clicked in Friend Center
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "BSN_FRIENDS_OPEN_USER_PROFILE_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_OPEN_USER_PROFILE_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "BSN_FRIENDS_OPEN_USER_PROFILE_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Open Friend Center button clicked on CONTROLLER_MENU
        /// </summary>
        /// <param name="indication">0 - show, 1 - hide</param>
        /// <returns>Event object for the "BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_CLICKED(int indication)
        {
            // indication is an Int32 code.
            return new IEvent(
                "BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_CLICKED",
                new[]
                {
                    new Events("indication", indication)
                }
            );
        }

        /// <summary>
        /// Friend Center view is shown
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_FRIENDS_CENTER_SHOWN_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_FRIENDS_CENTER_SHOWN_IMPRESSION()
        {
            // Parameterless; the friend-center events below that take no values also use the
            // shared empty array.
            return new IEvent(
                "BSN_FRIENDS_FRIENDS_CENTER_SHOWN_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center label NEW button clicked
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_WITH_LABEL_NEW_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_WITH_LABEL_NEW_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_OPEN_FRIENDS_CENTER_BUTTON_WITH_LABEL_NEW_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center label NEW button shown
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_FRIENDS_CENTER_BUTTON_LABEL_NEW_SHOWN_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_SEND_FRIENDS_CENTER_BUTTON_LABEL_NEW_SHOWN_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_FRIENDS_CENTER_BUTTON_LABEL_NEW_SHOWN_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center request tab button clicked
        /// </summary>
        /// <param name="indication">0 - show, 1 - hide</param>
        /// <returns>Event object for the "BSN_FRIENDS_OPEN_FRIENDS_REQUESTS_TAB_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_OPEN_FRIENDS_REQUESTS_TAB_BUTTON_CLICKED(int indication)
        {
            // An Int32 "indication".
            return new IEvent(
                "BSN_FRIENDS_OPEN_FRIENDS_REQUESTS_TAB_BUTTON_CLICKED",
                new[]
                {
                    new Events("indication", indication)
                }
            );
        }

        /// <summary>
        /// Friend Center invite friends FB button clicked
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "BSN_FRIENDS_INVITE_FB_FRIEND_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_INVITE_FB_FRIEND_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "BSN_FRIENDS_INVITE_FB_FRIEND_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Friend Center invite friends button clicked
        /// </summary>
        /// <param name="sourceId">Place where showed button</param>
        /// <returns>Event object for the "BSN_FRIENDS_INVITE_FRIEND_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_INVITE_FRIEND_BUTTON_CLICKED(int sourceId)
        {
            // A single Int32 "source_id".
            return new IEvent(
                "BSN_FRIENDS_INVITE_FRIEND_BUTTON_CLICKED",
                new[]
                {
                    new Events("source_id", sourceId)
                }
            );
        }

        /// <summary>
        /// Friend Search Tab in Friends Center is shown
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_SEARCH_FRIENDS_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_SEND_SEARCH_FRIENDS_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_SEARCH_FRIENDS_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center MAP tutorial step buttons were pressed
        /// </summary>
        /// <param name="stepIndex">index of step (starting from 1) for which button was pressed</param>
        /// <returns>Event object for the "BSN_FRIENDS_MAP_TUTORIAL_STEP_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_MAP_TUTORIAL_STEP_BUTTON_CLICKED(int stepIndex)
        {
            // step_index is Int32 and starts from 1 according to its parameter note; nothing here
            // rejects 0.
            return new IEvent(
                "BSN_FRIENDS_MAP_TUTORIAL_STEP_BUTTON_CLICKED",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }

        /// <summary>
        /// Friend Center MAP tutorial step started
        /// </summary>
        /// <param name="stepIndex">index of step starting from 1 </param>
        /// <returns>Event object for the "BSN_FRIENDS_MAP_TUTORIAL_STEP_STARTED_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_MAP_TUTORIAL_STEP_STARTED_IMPRESSION(int stepIndex)
        {
            // Same key as the step-button event.
            return new IEvent(
                "BSN_FRIENDS_MAP_TUTORIAL_STEP_STARTED_IMPRESSION",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }

        /// <summary>
        /// Friend Center show Friend Request Notification
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_FRIEND_REQUEST_NOTIFICATION_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_FRIEND_REQUEST_NOTIFICATION_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_FRIEND_REQUEST_NOTIFICATION_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center show Friend Approval Notification
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_FRIEND_APPROVAL_NOTIFICATION_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_FRIEND_APPROVAL_NOTIFICATION_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_FRIEND_APPROVAL_NOTIFICATION_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Friend Request Notification closed by Exit button
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_IGNORE_FRIEND_REQUEST_NOTIFICATION" event</returns>
        public static IEvent BSN_FRIENDS_IGNORE_FRIEND_REQUEST_NOTIFICATION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_IGNORE_FRIEND_REQUEST_NOTIFICATION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend picked outside sfs request timeout occurred
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_OUTSIDE_PICK_NOTIFICATION" event</returns>
        public static IEvent BSN_FRIENDS_OUTSIDE_PICK_NOTIFICATION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_OUTSIDE_PICK_NOTIFICATION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend request sfs request timeout occurred
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_TIMEOUT_NOTIFICATION" event</returns>
        public static IEvent BSN_FRIENDS_TIMEOUT_NOTIFICATION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_TIMEOUT_NOTIFICATION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Friend Request Notification decline button pressed
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_FRIEND_NOTIFICATION_DECLINE_CLICK" event</returns>
        public static IEvent BSN_FRIENDS_FRIEND_NOTIFICATION_DECLINE_CLICK()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_FRIEND_NOTIFICATION_DECLINE_CLICK",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Friend Request Notification accept button pressed
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_FRIEND_NOTIFICATION_ACCEPT_CLICK" event</returns>
        public static IEvent BSN_FRIENDS_FRIEND_NOTIFICATION_ACCEPT_CLICK()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_FRIEND_NOTIFICATION_ACCEPT_CLICK",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center CHAT tutorial step buttons were pressed
        /// </summary>
        /// <param name="stepIndex">index of step (starting from 1 and starting from steps that can only be hidden)  for which button was pressed</param>
        /// <returns>Event object for the "BSN_FRIENDS_CHAT_TUTORIAL_STEP_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_CHAT_TUTORIAL_STEP_BUTTON_CLICKED(int stepIndex)
        {
            // An Int32 "step_index".
            return new IEvent(
                "BSN_FRIENDS_CHAT_TUTORIAL_STEP_BUTTON_CLICKED",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }

        /// <summary>
        /// Friend Center CHAT tutorial step started (maybe with delay)
        /// </summary>
        /// <param name="stepIndex">index of step (starting from 1 and starting from steps that can only be hidden) </param>
        /// <returns>Event object for the "BSN_FRIENDS_CHAT_TUTORIAL_STEP_STARTED_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_CHAT_TUTORIAL_STEP_STARTED_IMPRESSION(int stepIndex)
        {
            // An Int32 "step_index".
            return new IEvent(
                "BSN_FRIENDS_CHAT_TUTORIAL_STEP_STARTED_IMPRESSION",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }

        /// <summary>
        /// Friend Center CHAT tutorial was forced to close
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_CHAT_TUTORIAL_FORCE_CLOSE_ACTION" event</returns>
        public static IEvent BSN_FRIENDS_CHAT_TUTORIAL_FORCE_CLOSE_ACTION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_CHAT_TUTORIAL_FORCE_CLOSE_ACTION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Mitzy click - event for design purposes
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_CENTER_MITZY_CLICK" event</returns>
        public static IEvent BSN_FRIENDS_CENTER_MITZY_CLICK()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_CENTER_MITZY_CLICK",
                EmptyArray
            );
        }


        /// <summary>
        /// Friend Center Mitzy search tutorial - 3 steps in one happens when Search Tab is first time opened
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_IMPRESSION" event</returns>
        public static IEvent BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Mitzy search tutorial - ready to invite
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_BUTTON_LABEL_NEW_SHOWN_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Mitzy search tutorial - keypad X has been clicked
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_DISMISS_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_DISMISS_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_DISMISS_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Mitzy search tutorial - invite friends pressed second tutorial step with Button to call share dialog
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_INVITE_FRIENDS_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_INVITE_FRIENDS_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_SEND_FRIENDS_CENTER_SEARCH_TUTORIAL_INVITE_FRIENDS_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center Send Friends tab is opened, player send invite button from the search tab is clicked
        /// </summary>
        /// <returns>Event object for the "BSN_FRIENDS_PANEL_SEARCH_TAB_SEND_INVITE_CLICKED" event</returns>
        public static IEvent BSN_FRIENDS_PANEL_SEARCH_TAB_SEND_INVITE_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIENDS_PANEL_SEARCH_TAB_SEND_INVITE_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Consent popup is shown to the player with request of showing
        /// </summary>
        /// <returns>Event object for the "BSN_CONSENT_POPUP_IMPRESSION" event</returns>
        public static IEvent BSN_CONSENT_POPUP_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_CONSENT_POPUP_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Consent button pressed, some of the siring kit related persistent consents given
        /// </summary>
        /// <returns>Event object for the "BSN_CONSENT_POPUP_CONSENT_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_CONSENT_POPUP_CONSENT_BUTTON_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_CONSENT_POPUP_CONSENT_BUTTON_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Sync consents popup is shown to the player with request of showing
        /// </summary>
        /// <returns>Event object for the "BSN_SYNC_POPUP_IMPRESSION" event</returns>
        public static IEvent BSN_SYNC_POPUP_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_SYNC_POPUP_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Sync consents button pressed, some of the sync consents were synced - do not mix with social networks
        /// </summary>
        /// <returns>Event object for the "BSN_SYNC_POPUP_SYNC_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_SYNC_POPUP_SYNC_BUTTON_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_SYNC_POPUP_SYNC_BUTTON_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center - popup with sync button was shown - season28
        /// </summary>
        /// <returns>Event object for the "BSN_FRIEND_CENTER_SYNC_BUTTON_IMPRESSION" event</returns>
        public static IEvent BSN_FRIEND_CENTER_SYNC_BUTTON_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIEND_CENTER_SYNC_BUTTON_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center - popup with sync button was shown - season28
        /// </summary>
        /// <returns>Event object for the "BSN_FRIEND_CENTER_SYNC_BUTTON_CLICKED" event</returns>
        public static IEvent BSN_FRIEND_CENTER_SYNC_BUTTON_CLICKED()
        {
            // Parameterless.
            return new IEvent(
                "BSN_FRIEND_CENTER_SYNC_BUTTON_CLICKED",
                EmptyArray
            );
        }

        /// <summary>
        /// Any of the tutorial steps is shown to player
        /// </summary>
        /// <param name="indication">JoinYourFriendTutorial.JoinYourFriendTutorialStep.{ordinal}</param>
        /// <returns>Event object for the "JOIN_YOUR_FRIEND_TUTORIAL_IMPRESSION" event</returns>
        public static IEvent JOIN_YOUR_FRIEND_TUTORIAL_IMPRESSION(int indication)
        {
            // indication is an Int32 ordinal.
            return new IEvent(
                "JOIN_YOUR_FRIEND_TUTORIAL_IMPRESSION",
                new[]
                {
                    new Events("indication", indication)
                }
            );
        }

        /// <summary>
        /// Exit through top menu tooltip is shown
        /// </summary>
        /// <returns>Event object for the "JOIN_YOUR_FRIEND_TOOLTIP_IMPRESSION" event</returns>
        public static IEvent JOIN_YOUR_FRIEND_TOOLTIP_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "JOIN_YOUR_FRIEND_TOOLTIP_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// In-game notification that friend joined was shown
        /// </summary>
        /// <returns>Event object for the "FRIEND_JOINED_NOTIFICATION_IMPRESSION" event</returns>
        public static IEvent FRIEND_JOINED_NOTIFICATION_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "FRIEND_JOINED_NOTIFICATION_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Venture to friend notification - Friend left your city is shown
        /// </summary>
        /// <returns>Event object for the "NFC_FRIEND_NOT_IN_CITY_POPUP_SHOWN_IMPRESSION" event</returns>
        public static IEvent NFC_FRIEND_NOT_IN_CITY_POPUP_SHOWN_IMPRESSION()
        {
            // Parameterless.
            return new IEvent(
                "NFC_FRIEND_NOT_IN_CITY_POPUP_SHOWN_IMPRESSION",
                EmptyArray
            );
        }

        /// <summary>
        /// Friend Center NEW LOOK tutorial step buttons were pressed
        /// </summary>
        /// <param name="stepIndex">index of step (starting from 1 and starting from steps that can only be hidden)  for which button was pressed</param>
        /// <returns>Event object for the "NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED" event</returns>
        public static IEvent NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED(int stepIndex)
        {
            // An Int32 "step_index".
            return new IEvent(
                "NEW_FRIENDS_CENTER_TUTORIAL_STEP_BUTTON_CLICKED",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }

        /// <summary>
        /// Friend Center NEW tutorial step started (maybe with delay)
        /// </summary>
        /// <param name="stepIndex">index of step (starting from 1 and starting from steps that can only be hidden) </param>
        /// <returns>Event object for the "NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION" event</returns>
        public static IEvent NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION(int stepIndex)
        {
            return new IEvent(
                "NEW_FRIENDS_CENTER_TUTORIAL_STEP_STARTED_IMPRESSION",
                new[]
                {
                    new Events("step_index", stepIndex)
                }
            );
        }


        /// <summary>
        /// Friend Center NEW variant join friend button
        /// </summary>
        /// <param name="actorUserId">UserId the actor (e.g. the person who clicked the button)</param>
        /// <param name="targetUserId">UserId the target (e.g. the person the button is for)</param>
        /// <param name="sourceUuid">UUID of the request (e.g. UUID generated for the join request)</param>
        /// <param name="action">Action code sent to server</param>
        /// <param name="source">Button source</param>
        /// <returns>Event object for the "NEW_FRIENDS_CENTER_JOIN_BUTTON_CLICKED" event</returns>
        public static IEvent NEW_FRIENDS_CENTER_JOIN_BUTTON_CLICKED(string actorUserId, string targetUserId, string sourceUuid, string action, string source)
        {
            // All five values are strings, including the user ids and the uuid, and are forwarded
            // unchanged.
            return new IEvent(
                "NEW_FRIENDS_CENTER_JOIN_BUTTON_CLICKED",
                new[]
                {
                    new Events("actor_user_id", actorUserId),
                    new Events("target_user_id", targetUserId),
                    new Events("source_uuid", sourceUuid),
                    new Events("action", action),
                    new Events("source", source)
                }
            );
        }


        /// <summary>
        /// Player tournament reward that is received does not match the current round
        /// </summary>
        /// <param name="rewardRoundId">currentPlayerRoundId from the recived data</param>
        /// <returns>Event object for the "PLAYER_TOURNAMENT_INCORRECT_REWARD_RECEIVED" event</returns>
        public static IEvent PLAYER_TOURNAMENT_INCORRECT_REWARD_RECEIVED(string rewardRoundId)
        {
            // reward_round_id is a string.
            return new IEvent(
                "PLAYER_TOURNAMENT_INCORRECT_REWARD_RECEIVED",
                new[]
                {
                    new Events("reward_round_id", rewardRoundId)
                }
            );
        }


        /// <summary>
        /// Player tournament rewards received before round end event
        /// </summary>
        /// <returns>Event object for the "PLAYER_TOURNAMENT_REWARD_RECEIVED_BEFORE_END_ROUND_EVENT" event</returns>
        public static IEvent PLAYER_TOURNAMENT_REWARD_RECEIVED_BEFORE_END_ROUND_EVENT()
        {
            // Parameterless.
            return new IEvent(
                "PLAYER_TOURNAMENT_REWARD_RECEIVED_BEFORE_END_ROUND_EVENT",
                EmptyArray
            );
        }

        /// <summary>
        /// Player tournament rewards received after round end event
        /// </summary>
        /// <param name="afterEndRoundSeconds">Time in seconds that has passed after round end event was brocasted</param>
        /// <returns>Event object for the "PLAYER_TOURNAMENT_REWARD_RECEIVED_AFTER_END_ROUND_EVENT" event</returns>
        public static IEvent PLAYER_TOURNAMENT_REWARD_RECEIVED_AFTER_END_ROUND_EVENT(float afterEndRoundSeconds)
        {
            // after_end_round_seconds is float.
            return new IEvent(
                "PLAYER_TOURNAMENT_REWARD_RECEIVED_AFTER_END_ROUND_EVENT",
                new[]
                {
                    new Events("after_end_round_seconds", afterEndRoundSeconds)
                }
            );
        }

        /// <summary>
        /// Session expired
        /// </summary>
        /// <returns>Event object for the "GATEWAY_SESSION_EXPIRED" event</returns>
        public static IEvent GATEWAY_SESSION_EXPIRED()
        {
            // Parameterless; the gateway session events below also take no values.
            return new IEvent(
                "GATEWAY_SESSION_EXPIRED",
                EmptyArray
            );
        }

        /// <summary>
        /// Session token expired and refresh token protocol will be started
        /// </summary>
        /// <returns>Event object for the "GATEWAY_SESSION_TOKEN_EXPIRED" event</returns>
        public static IEvent GATEWAY_SESSION_TOKEN_EXPIRED()
        {
            // Parameterless.
            return new IEvent(
                "GATEWAY_SESSION_TOKEN_EXPIRED",
                EmptyArray
            );
        }

        /// <summary>
        /// Refresh token expired and session invalidation protocol will be started
        /// </summary>
        /// <returns>Event object for the "GATEWAY_REFRESH_TOKEN_EXPIRED" event</returns>
        public static IEvent GATEWAY_REFRESH_TOKEN_EXPIRED()
        {
            // Parameterless.
            return new IEvent(
                "GATEWAY_REFRESH_TOKEN_EXPIRED",
                EmptyArray
            );
        }

        /// <summary>
        /// Refresh token request was called when we have no 200 response for the last refresh token request
        /// </summary>
        /// <returns>Event object for the "GATEWAY_DOUBLE_REFRESH" event</returns>
        public static IEvent GATEWAY_DOUBLE_REFRESH()
        {
            // Parameterless.
            return new IEvent(
                "GATEWAY_DOUBLE_REFRESH",
                EmptyArray
            );
        }


        /// <summary>
        /// HTTP request failed
        /// </summary>
        /// <param name="message">Message associated with the thrown exception, if any</param>
        /// <param name="stacktrace">Stacktrace of the thrown exception, if any</param>
        /// <param name="socketerrormessage">Error message of the socket status, if any</param>
        /// <param name="rpcmethod">RPC method that caused the HTTP error</param>
        /// <param name="seconds">Time between when the remote call was made and when the method has ended</param>
        /// <returns>Event object for the "HTTP_REQUEST_FAILED" event</returns>
        public static IEvent HTTP_REQUEST_FAILED(string message, string stacktrace, string socketerrormessage, string rpcmethod, float seconds)
        {
            // Keys are camelCase ("stackTrace", "socketErrorMessage", "rpcMethod"), unlike
            // "stacktrace" in ERROR and "rpc_method" in API_REQUEST. The same data arrives under
            // different spellings depending on the event.
            return new IEvent(
                "HTTP_REQUEST_FAILED",
                new[]
                {
                    new Events("message", message),
                    new Events("stackTrace", stacktrace),
                    new Events("socketErrorMessage", socketerrormessage),
                    new Events("rpcMethod", rpcmethod),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Non-200 status code received
        /// </summary>
        /// <param name="statuscode">Response status code</param>
        /// <param name="rpcmethod">RPC method that caused the HTTP error</param>
        /// <param name="seconds">Time between when the remote call was made and when the method has ended</param>
        /// <returns>Event object for the "HTTP_NON_SUCCESS_RESPONSE_RECEIVED" event</returns>
        public static IEvent HTTP_NON_SUCCESS_RESPONSE_RECEIVED(string statuscode, string rpcmethod, float seconds)
        {
            // statusCode is a string here, while API_REQUEST sends http_code as an Int32. Keys are
            // camelCase.
            return new IEvent(
                "HTTP_NON_SUCCESS_RESPONSE_RECEIVED",
                new[]
                {
                    new Events("statusCode", statuscode),
                    new Events("rpcMethod", rpcmethod),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Invalid response parsing exception thrown.
        /// </summary>
        /// <param name="message">Message of the thrown exception</param>
        /// <param name="stacktrace">Stacktrace of the thrown exception</param>
        /// <param name="rpcmethod">RPC method that caused the HTTP error</param>
        /// <param name="seconds">Time between when the remote call was made and when the method has ended</param>
        /// <returns>Event object for the "HTTP_INVALID_RESPONSE_RECEIVED" event</returns>
        public static IEvent HTTP_INVALID_RESPONSE_RECEIVED(string message, string stacktrace, string rpcmethod, float seconds)
        {
            // Uses the camelCase keys of HTTP_REQUEST_FAILED, without socketErrorMessage.
            return new IEvent(
                "HTTP_INVALID_RESPONSE_RECEIVED",
                new[]
                {
                    new Events("message", message),
                    new Events("stackTrace", stacktrace),
                    new Events("rpcMethod", rpcmethod),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Video ad reward received before video ad was shown
        /// </summary>
        /// <param name="viewId">Received ad viewId</param>
        /// <returns>Event object for the "VIDEO_AD_REWARD_RECEIVED" event</returns>
        public static IEvent VIDEO_AD_REWARD_RECEIVED(string viewId)
        {
            // viewId is a string.
            return new IEvent(
                "VIDEO_AD_REWARD_RECEIVED",
                new[]
                {
                    new Events("view_id", viewId)
                }
            );
        }


        /// <summary>
        /// Video ad was shown successfully
        /// </summary>
        /// <param name="placement">Which video ad placement was shown</param>
        /// <param name="provider">Which video ad provider was shown</param>
        /// <param name="seconds">Seconds elapsed before video ad was shown since the request</param>
        /// <returns>Event object for the "VIDEO_AD_SHOWN" event</returns>
        public static IEvent VIDEO_AD_SHOWN(string placement, string provider, float seconds)
        {
            // placement and provider are free strings; seconds is float.
            return new IEvent(
                "VIDEO_AD_SHOWN",
                new[]
                {
                    new Events("placement", placement),
                    new Events("provider", provider),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Video ad player was closed before the ad completion event
        /// </summary>
        /// <param name="placement">Which video ad placement was closed</param>
        /// <param name="provider">Which video ad provider was closed</param>
        /// <param name="seconds">Seconds elapsed before video ad was closed since the request</param>
        /// <returns>Event object for the "VIDEO_AD_CLOSED_BEFORE_COMPLETION" event</returns>
        public static IEvent VIDEO_AD_CLOSED_BEFORE_COMPLETION(string placement, string provider, float seconds)
        {
            // Same shape as VIDEO_AD_SHOWN.
            return new IEvent(
                "VIDEO_AD_CLOSED_BEFORE_COMPLETION",
                new[]
                {
                    new Events("placement", placement),
                    new Events("provider", provider),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Video ad is now available for the show
        /// </summary>
        /// <param name="placement">Which video ad placement was loaded</param>
        /// <param name="provider">Which video ad provider was loaded</param>
        /// <param name="seconds">Seconds elapsed before video ad was loaded since the request</param>
        /// <returns>Event object for the "VIDEO_AD_LOADED" event</returns>
        public static IEvent VIDEO_AD_LOADED(string placement, string provider, float seconds)
        {
            // Same shape as VIDEO_AD_SHOWN.
            return new IEvent(
                "VIDEO_AD_LOADED",
                new[]
                {
                    new Events("placement", placement),
                    new Events("provider", provider),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Video ad preloaded without direct request
        /// </summary>
        /// <param name="placement">Which video ad placement was preloaded</param>
        /// <param name="provider">Which video ad provider was preloaded</param>
        /// <param name="seconds">Seconds elapsed before video ad was preloaded since the request</param>
        /// <returns>Event object for the "VIDEO_AD_PRELOADED" event</returns>
        public static IEvent VIDEO_AD_PRELOADED(string placement, string provider, float seconds)
        {
            // Same shape as VIDEO_AD_SHOWN.
            return new IEvent(
                "VIDEO_AD_PRELOADED",
                new[]
                {
                    new Events("placement", placement),
                    new Events("provider", provider),
                    new Events("seconds", seconds)
                }
            );
        }


        /// <summary>
        /// Video ad placement was received by mediator
        /// </summary>
        /// <param name="placement">Type of the video ad placement</param>
        /// <returns>Event object for the "VIDEO_AD_PLACEMENT_RECEIVED" event</returns>
        public static IEvent VIDEO_AD_PLACEMENT_RECEIVED(string placement)
        {
            // A single "placement" string.
            return new IEvent(
                "VIDEO_AD_PLACEMENT_RECEIVED",
                new[]
                {
                    new Events("placement", placement)
                }
            );
        }


        /// <summary>
        /// Video ad UI will be shown. CTR throttling was passed.
        /// </summary>
        /// <param name="placement">Type of the video ad placement</param>
        /// <param name="timeFromLastShow">Seconds elapsed since the last succesfull shown video ad</param>
        /// <param name="timeFromLastPreload">Seconds elapsed since the last video ad was loaded</param>
        /// <returns>Event object for the "VIDEO_AD_UI_READY_TO_BE_SHOWN" event</returns>
        public static IEvent VIDEO_AD_UI_READY_TO_BE_SHOWN(string placement, float timeFromLastShow, float timeFromLastPreload)
        {
            // Both times are float seconds.
            return new IEvent(
                "VIDEO_AD_UI_READY_TO_BE_SHOWN",
                new[]
                {
                    new Events("placement", placement),
                    new Events("time_from_last_show", timeFromLastShow),
                    new Events("time_from_last_preload", timeFromLastPreload)
                }
            );
        }


        /// <summary>
        /// Video ad UI will not be shown
        /// </summary>
        /// <param name="placement">Type of the video ad placement</param>
        /// <param name="timeFromLastShow">Seconds elapsed since the last succesfull shown video ad</param>
        /// <param name="timeFromLastPreload">Seconds elapsed since the last video ad was loaded</param>
        /// <param name="reason">Short error description (data type)</param>
        /// <returns>Event object for the "VIDEO_AD_UI_WONT_BE_SHOWN" event</returns>
        public static IEvent VIDEO_AD_UI_WONT_BE_SHOWN(string placement, float timeFromLastShow, float timeFromLastPreload, string reason)
        {
            // Adds a string reason to the keys of VIDEO_AD_UI_READY_TO_BE_SHOWN.
            return new IEvent(
                "VIDEO_AD_UI_WONT_BE_SHOWN",
                new[]
                {
                    new Events("placement", placement),
                    new Events("time_from_last_show", timeFromLastShow),
                    new Events("time_from_last_preload", timeFromLastPreload),
                    new Events("reason", reason)
                }
            );
        }


        /// <summary>
        /// Feature diagnostic event.
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="context">Additional context string.</param>
        /// <param name="featureId">Feature id.</param>
        /// <returns>Event object for the "FEATURED_SYSTEM_DIAGNOSTIC_EVENT" event</returns>
        public static IEvent FEATURED_SYSTEM_DIAGNOSTIC_EVENT(string eventName, string context, string featureId)
        {
            // event_name is a value inside this event, separate from the event's own fixed name.
            return new IEvent(
                "FEATURED_SYSTEM_DIAGNOSTIC_EVENT",
                new[]
                {
                    new Events("event_name", eventName),
                    new Events("context", context),
                    new Events("feature_id", featureId)
                }
            );
        }


        /// <summary>
        /// Cache stats
        /// </summary>
        /// <returns>Event object for the "CACHE_REMOVED" event</returns>
        public static IEvent CACHE_REMOVED()
        {
            // Parameterless.
            return new IEvent(
                "CACHE_REMOVED",
                EmptyArray
            );
        }


        /// <summary>
        /// Action in teams is generated by player, used by managers system to track actions happens throughout the team rounds
        /// </summary>
        /// <param name="eventName">Received from and forwarded GameEventsTypes(l.45)</param>
        /// <returns>Event object for the "TEAMS_ACTION" event</returns>
        public static IEvent TEAMS_ACTION(string eventName)
        {
            // event_name is forwarded as a string value.
            return new IEvent(
                "TEAMS_ACTION",
                new[]
                {
                    new Events("event_name", eventName)
                }
            );
        }


        /// <summary>
        /// Received data for the round overview animation, that will be showed after round ends
        /// </summary>
        /// <param name="playerRoundId">The id of the player round. Will be paired to EndRoundEvent.currentPlayerRoundId</param>
        /// <returns>Event object for the "TEAMS_ROUND_SUMMARY_DATA_RECEIVED" event</returns>
        public static IEvent TEAMS_ROUND_SUMMARY_DATA_RECEIVED(string playerRoundId)
        {
            // player_round_id is a string; the round summary events below share this key.
            return new IEvent(
                "TEAMS_ROUND_SUMMARY_DATA_RECEIVED",
                new[]
                {
                    new Events("player_round_id", playerRoundId)
                }
            );
        }


        /// <summary>
        /// Overview animation has been successfully showed.
        /// </summary>
        /// <param name="playerRoundId">The id of the player round. Will be paired to EndRoundEvent.currentPlayerRoundId</param>
        /// <returns>Event object for the "TEAMS_ROUND_SUMMARY_ANIMATION_SHOWED" event</returns>
        public static IEvent TEAMS_ROUND_SUMMARY_ANIMATION_SHOWED(string playerRoundId)
        {
            // A single "player_round_id" string.
            return new IEvent(
                "TEAMS_ROUND_SUMMARY_ANIMATION_SHOWED",
                new[]
                {
                    new Events("player_round_id", playerRoundId)
                }
            );
        }


        /// <summary>
        /// Overview animation was attempted to show, but failed due to displaying conditions.
        /// </summary>
        /// <param name="playerRoundId">The id of the player round. Will be paired to EndRoundEvent.currentPlayerRoundId</param>
        /// <returns>Event object for the "TEAMS_ROUND_SUMMARY_ANIMATION_FAILED_TO_SHOW" event</returns>
        public static IEvent TEAMS_ROUND_SUMMARY_ANIMATION_FAILED_TO_SHOW(string playerRoundId)
        {
            // A single "player_round_id" string.
            return new IEvent(
                "TEAMS_ROUND_SUMMARY_ANIMATION_FAILED_TO_SHOW",
                new[]
                {
                    new Events("player_round_id", playerRoundId)
                }
            );
        }


        /// <summary>
        /// Teams chat is unavailable (PVP chat index is not setted)
        /// </summary>
        /// <returns>Event object for the "TEAMS_CHAT_IS_UNAVAILABLE" event</returns>
        public static IEvent TEAMS_CHAT_IS_UNAVAILABLE()
        {
            // Parameterless.
            return new IEvent(
                "TEAMS_CHAT_IS_UNAVAILABLE",
                EmptyArray
            );
        }


        /// <summary>
        /// Duel experience has been opened.
        /// </summary>
        /// <returns>Event object for the "PVP_EVENT_OPENED" event</returns>
        public static IEvent PVP_EVENT_OPENED()
        {
            // Parameterless.
            return new IEvent(
                "PVP_EVENT_OPENED",
                EmptyArray
            );
        }
        
        
        /// <summary>
        /// Duel experience has been shutdowned.
        /// </summary>
        /// <returns>Event object for the "PVP_EVENT_CLOSED" event</returns>
        public static IEvent PVP_EVENT_CLOSED()
        {
            // Parameterless.
            return new IEvent(
                "PVP_EVENT_CLOSED",
                EmptyArray
            );
        }


        /// <summary>
        /// Duel experience lobby loaded.
        /// </summary>
        /// <returns>Event object for the "PVP_LOBBY_LOADED" event</returns>
        public static IEvent PVP_LOBBY_LOADED()
        {
            // Parameterless.
            return new IEvent(
                "PVP_LOBBY_LOADED",
                EmptyArray
            );
        }


        /// <summary>
        /// Purchase process through store finished and arena is available now.
        /// </summary>
        /// <param name="arenaId">Id of the arena to purchase</param>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <param name="durationSec">Time in seconds that has passed since this player started this purchase</param>
        /// <returns>Event object for the "PVP_ARENA_PURCHASED" event</returns>
        public static IEvent PVP_ARENA_PURCHASED(int arenaId, string gameId, float durationSec)
        {
            // arena_id is Int32, game_id a string, duration_sec float.
            return new IEvent(
                "PVP_ARENA_PURCHASED",
                new[]
                {
                    new Events("arena_id", arenaId),
                    new Events("game_id", gameId),
                    new Events("duration_sec", durationSec)
                }
            );
        }


        /// <summary>
        /// State changed.
        /// </summary>
        /// <param name="currentState">Current state name</param>
        /// <param name="nextState">New state name</param>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <returns>Event object for the "PVP_DUEL_STATE_CHANGING" event</returns>
        public static IEvent PVP_DUEL_STATE_CHANGING(string currentState, string nextState, string gameId)
        {
            // The state names are strings, not checked to differ.
            return new IEvent(
                "PVP_DUEL_STATE_CHANGING",
                new[]
                {
                    new Events("current_state", currentState),
                    new Events("next_state", nextState),
                    new Events("game_id", gameId)
                }
            );
        }
        
        
        /// <summary>
        /// Duel started.
        /// </summary>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <param name="roundIdentifier">Main round identifier shared by both players</param>
        /// <param name="opponentId">Opponent Id</param>
        /// <param name="timeDelta">Time delta between players being in matching state</param>
        /// <returns>Event object for the "PVP_DUEL_STARTED" event</returns>
        public static IEvent PVP_DUEL_STARTED(string gameId, string roundIdentifier, string opponentId, long timeDelta)
        {
            // time_delta is Int64; its unit is not fixed by this code.
            return new IEvent(
                "PVP_DUEL_STARTED",
                new[]
                {
                    new Events("game_id", gameId),
                    new Events("round_identifier", roundIdentifier),
                    new Events("opponent_id", opponentId),
                    new Events("time_delta", timeDelta)
                }
            );
        }
        
        
        /// <summary>
        /// Timer sync.
        /// </summary>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <param name="timeDelta">Time delta between players being in matching state</param>
        /// <param name="ixtalorMessage">Message being sent into IXTALOR</param>
        /// <returns>Event object for the "PVP_TIMER_SYNC" event</returns>
        public static IEvent PVP_TIMER_SYNC(string gameId, long timeDelta, string ixtalorMessage)
        {
            // Same game_id and time_delta keys as PVP_DUEL_STARTED.
            return new IEvent(
                "PVP_TIMER_SYNC",
                new[]
                {
                    new Events("game_id", gameId),
                    new Events("time_delta", timeDelta),
                    new Events("ixtalor_message", ixtalorMessage)
                }
            );
        }



        /// <summary>
        /// Matching state.
        /// </summary>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <param name="duelStartTime">Time at which we are waiting for duel to start</param>
        /// <param name="currentTime">Current client time (local TelraniaServerTime)</param>
        /// <param name="isSkipped">Is short matching time delay skipped; Used to describle short matching edge cases</param>
        /// <returns>Event object for the "PVP_MATCHING_STATE" event</returns>
        public static IEvent PVP_MATCHING_STATE(string gameId, long duelStartTime, long currentTime, bool isSkipped)
        {
            // The two times are Int64 and are not compared here; is_skipped is a bool.
            return new IEvent(
                "PVP_MATCHING_STATE",
                new[]
                {
                    new Events("game_id", gameId),
                    new Events("duel_start_time", duelStartTime),
                    new Events("current_time", currentTime),
                    new Events("is_skipped", isSkipped)
                }
            );
        }
        
        
        /// <summary>
        /// Duel finished.
        /// </summary>
        /// <param name="gameId">Current game Id with PvP</param>
        /// <returns>Event object for the "PVP_DUEL_FINISHED" event</returns>
        public static IEvent PVP_DUEL_FINISHED(string gameId)
        {
            // A single "game_id" string.
            return new IEvent(
                "PVP_DUEL_FINISHED",
                new[]
                {
                    new Events("game_id", gameId)
                }
            );
        }


        /// <summary>
        /// Matching timeout.
        /// </summary>
        /// <param name="roundIdentifier">Round unique identifier</param>
        /// <returns>Event object for the "PVP_MATCHING_TIMEOUT" event</returns>
        public static IEvent PVP_MATCHING_TIMEOUT(string roundIdentifier)
        {
            // A single "round_identifier" string.
            return new IEvent(
                "PVP_MATCHING_TIMEOUT",
                new[]
                {
                    new Events("round_identifier", roundIdentifier)
                }
            );
        }


        /// <summary>
        /// ANR detected
        /// </summary>
        /// <param name="clientLog">Internal log path name</param>
        /// <param name="device">Device name that we're running on</param>
        /// <param name="anrId">Autogenerated guid to be able to identify a particular ANR event</param>
        /// <param name="anrOrdinalNumber">Ordinal number of the ANR (i.e. if Ordinal series was [1,2] and last was 2, then next ANR will be cound as 3)</param>
        /// <param name="anrOccurredAt">Precise time of the ANR</param>
        /// <param name="anrOccurredAfterSeconds">Seconds that had passed since application was open before the ANR happened</param>
        /// <param name="anrMainThreadStacktrace">Stacktrace of the main thread where ANR occurred</param>
        /// <param name="anrStacktraceHash">Int to quickly identify where the problem happens to reduce the number of listeners needed on server side</param>
        /// <param name="anrThreadsDump">LogCat line that contain the most important information about ANR (time, severity, etc.)</param>
        /// <param name="anrThreadsList">Dump of all the threads that we're able to process with a corresponding stacktrace</param>
        /// <param name="anrDetectedAfterSeconds">Seconds that had passed since ANR actually started; influenced by how frequent check_freqs_secs value of the config is (check_freqs_secs = 1000 as default)</param>
        /// <param name="anrLoopCycleTookSeconds">Seconds that the last loop check had taken before we counted that ANR happened; influenced by check_freqs_secs as well as interval_for_loop_seconds whose value as default is interval_for_loop_seconds = 2000</param>
        /// <returns>Event object for the "ANR" event</returns>
        public static IEvent ANR(string clientLog, string device, string anrId, int anrOrdinalNumber, string anrOccurredAt, float anrOccurredAfterSeconds, string anrMainThreadStacktrace, int anrStacktraceHash, string anrThreadsDump, string anrThreadsList, float anrDetectedAfterSeconds, float anrLoopCycleTookSeconds)
        {
            // Twelve values in parameter order. anr_ordinal_number and anr_stacktrace_hash are
            // Int32; the durations are float seconds; anr_occurred_at is a string, not a parsed
            // time.
            return new IEvent(
                "ANR",
                new[]
                {
                    new Events("client_log", clientLog),
                    new Events("device", device),
                    new Events("anr_id", anrId),
                    new Events("anr_ordinal_number", anrOrdinalNumber),
                    new Events("anr_occurred_at", anrOccurredAt),
                    new Events("anr_occurred_after_seconds", anrOccurredAfterSeconds),
                    new Events("anr_main_thread_stacktrace", anrMainThreadStacktrace),
                    new Events("anr_stacktrace_hash", anrStacktraceHash),
                    new Events("anr_threads_dump", anrThreadsDump),
                    new Events("anr_threads_list", anrThreadsList),
                    new Events("anr_detected_after_seconds", anrDetectedAfterSeconds),
                    new Events("anr_loop_cycle_took_seconds", anrLoopCycleTookSeconds)
                }
            );
        }


        /// <summary>
        /// Crash detected
        /// </summary>
        /// <param name="crashId">Unique crash Id of the game would it be a big ID or a prefix that is based on a stacktrace?</param>
        /// <param name="crashMessage">Crash message that was attributed to Exception.Message or Debug.LogError() message</param>
        /// <param name="crashStacktrace">Full processed stacktrace that is prepared for processing and parsing</param>
        /// <returns>Event object for the "CRASH" event</returns>
        public static IEvent CRASH(string crashId, string crashMessage, string crashStacktrace)
        {
            // Three strings forwarded unchanged; the stacktrace is not trimmed.
            return new IEvent(
                "CRASH",
                new[]
                {
                    new Events("crash_id", crashId),
                    new Events("crash_message", crashMessage),
                    new Events("crash_stacktrace", crashStacktrace)
                }
            );
        }


        /// <summary>
        /// One-time event: device's attribution data from Apps Flyer sent to the analytics server
        /// </summary>
        /// <returns>Event object for the "APPS_FLYER" event</returns>
        public static IEvent APPS_FLYER()
        {
            // Parameterless; no attribution data is attached by this method.
            return new IEvent(
                "APPS_FLYER",
                EmptyArray
            );
        }


        /// <summary>
        /// Last user activity timestamp
        /// </summary>
        /// <param name="lastActivityTs">Last user activity timestamp</param>
        /// <returns>Event object for the "LAST_ACTIVITY" event</returns>
        public static IEvent LAST_ACTIVITY(long lastActivityTs)
        {
            // last_activity_ts is boxed as Int64; its epoch and unit are not fixed here.
            return new IEvent(
                "LAST_ACTIVITY",
                new[]
                {
                    new Events("last_activity_ts", lastActivityTs)
                }
            );
        }



        /// <summary>
        /// Application was closed gracefully
        /// </summary>
        /// <returns>Event object for the "APP_CLOSE" event</returns>
        public static IEvent APP_CLOSE()
        {
            // Parameterless.
            return new IEvent(
                "APP_CLOSE",
                EmptyArray
            );
        }

        /// <summary>
        /// The round summary animation of a bingo round completed
        /// </summary>
        /// <param name="playerRoundId">The player's round id</param>
        /// <param name="serverTs">Server time of the round's event</param>
        /// <param name="event">The round's event</param>
        /// <param name="isInTime">Whether the animation ended in time</param>
        /// <param name="clientRoundSummaryStartedTs">Client time the round summary started</param>
        /// <param name="clientRoundSummaryCompletedTs">Client time the round summary completed</param>
        /// <returns>Event object for the "ROUND_ANIMATION_COMPLETED" event</returns>
        public static IEvent ROUND_ANIMATION_COMPLETED(string playerRoundId, long serverTs, string @event, bool isInTime, long clientRoundSummaryStartedTs, long clientRoundSummaryCompletedTs)
        {
            return new IEvent(
                "ROUND_ANIMATION_COMPLETED",
                new[]
                {
                    new Events("player_round_id", playerRoundId),
                    new Events("server_ts", serverTs),
                    new Events("event", @event),
                    new Events("is_in_time", isInTime),
                    new Events("client_round_summary_started_ts", clientRoundSummaryStartedTs),
                    new Events("client_round_summary_completed_ts", clientRoundSummaryCompletedTs)
                }
            );
        }

        /// <summary>
        /// One zero-length array shared by every parameterless event, so those calls allocate no
        /// pair array. Being zero-length, it has no elements that could be changed.
        /// </summary>
        private static readonly Events[] EmptyArray = new Events[0];
    }
}
