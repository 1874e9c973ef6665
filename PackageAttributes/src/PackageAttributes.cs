using System;

namespace PackageAttributes
{
    /// <summary>
    /// Applies only to fields, so each package is declared as a field, presumably inside a type
    /// marked with PackageListAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Assembly)]
    public class PackageAttribute : Attribute
    {
        public PackageAttribute()
        {
        }

        /// <summary>
        /// The form an assembly names its own package with: its key and its origin.
        /// </summary>
        public PackageAttribute(string version, string origin)
        {
            Version = version;
            Origin = origin;
        }

        /// <summary>
        /// The version of the package, this is a key
        /// (lets you have multiple versions of the same package in prod and creative)
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The origin of the package, this is a key
        /// (lets you have one version of the package with multiple origins)
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// If set and the package isn't downloaded already, it will download at that point in the app flow
        /// Use sparingly
        /// </summary>
        public Checkpoints Checkpoint { get; set; }

        /// <summary>
        /// If true, it will download at the first checkpoint and stay in memory throught the session
        /// Only put small assetbundles here like atlases
        /// </summary>
        public bool AutoDownload { get; set; }
    }

    /// <summary>
    /// Marks classes or structs that hold package fields. It carries no data of its own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class PackageListAttribute : Attribute
    { }

    /// <summary>
    /// Has no AttributeUsage, so the defaults apply: any target, one per target, and it is
    /// inherited.
    /// </summary>
    public class SceneResourceAttribute : Attribute
    {
        /// <summary>
        /// If no resource name is given, it defaults to "scene.object".
        /// </summary>
        public SceneResourceAttribute(string package, string resource = "scene.object")
        {
            Package = package;
            Resource = resource;
        }
        public string Package { get; }
        public string Resource { get; }

        public virtual string GetPath(object tag)
        {
            // A null or empty package yields the resource name alone, with no leading slash.
            if (string.IsNullOrEmpty(Package))
            {
                return Resource;
            }
            // For example, Package "hud" with the default resource gives "hud/scene.object".
            return Package + "/" + Resource;
        }

        /// <summary>
        /// The resource name holds a placeholder (such as %flagid%) that is filled in when the
        /// view is made.
        /// </summary>
        public bool IsRuntimeComposition { get; set; }
    }

    /// <summary>
    /// Each member is a single bit, so values can be combined. An unset Checkpoint property holds
    /// 0, which matches no named member, so it is not the same as None.
    /// </summary>
    [Flags]
    public enum Checkpoints : long
    {
        None                             = 1 << 1,
        Builtin                          = 1 << 2,
        External                         = 1 << 3,
        Initial                          = 1 << 4,
        GiftCenter                       = 1 << 5,
        Inventory                        = 1 << 6,
        Quests                           = 1 << 7,
        FeaturedDock                     = 1 << 8,
        FriendsPanel                     = 1 << 9,
        Tournament                       = 1 << 10,
        TournamentService                = 1 << 11,
        Bingo                            = 1 << 12,
        Slots                            = 1 << 13,
        Woo                              = 1 << 14,
        QuestComplete                    = 1 << 15,
        CityTier                         = 1 << 16,
        CollectionComplete               = 1 << 17,
        BigSizeRewards                   = 1 << 18,
        PlayerTournament                 = 1 << 19,
        PlayerTournamentRoundSummary     = 1 << 20,
        RoundResultsPopup                = 1 << 21,
        Login                            = 1 << 22,
        Notifications                    = 1 << 23,
        FtueFastLogin                    = 1 << 24,
        Teams                            = 1 << 25,
        FriendsCenter                    = 1 << 26,
        NewFriendsCenter                 = 1 << 27,
        /// <summary>
        /// The bits stop at 1 &lt;&lt; 30 for an int enum. 1 &lt;&lt; 31 would be negative.
        /// </summary>
        Store                            = 1 << 28,
        TournamentClosedPopup            = 1 << 29,
        DailyTournamentEntryGameVisualEffect = 1 << 30,
        DynamicBoard                     = 1L << 31,
        SetProfile                       = 1L << 32,
        /// <summary>
        /// The top panel's widget bundles (TopPanel's WidgetViewPathResolverBase); no package list
        /// names it by weight.
        /// </summary>
        PrefetchHud                      = 1L << 33,
        /// <summary>
        /// The inventory flags' bundle (Inventory's FlagPathResolver); no package list names them.
        /// </summary>
        Inframap                         = 1L << 34,
        Checkpoint03                     = 1L << 35,
        Checkpoint12                     = 1L << 36,
        /// <summary>
        /// The boost badges' icon bundle (Badges' BoostIconPathResolver); no package list names it by weight.
        /// </summary>
        Meta                             = 1L << 37,
        // Other names callers use for the flags above.
        Quest                            = Quests,
        ExternalResources                = External,
        /// <summary>
        /// The profile popup's inventory content: the inventory's packages.
        /// </summary>
        ProfileInventoryContent          = Inventory,
        /// <summary>
        /// The teams screens' preloads (main team popup, find team, requests center, team info):
        /// the teams packages.
        /// </summary>
        MainTeamFeature                  = Teams,
        TeamsFindTeamScreen              = Teams,
        TeamsRequestCenter               = Teams,
        Cp1                              = Teams,
        Features_FeaturedDock            = FeaturedDock,
        /// <summary>
        /// The store popup's image preload and the store's birthday promo: the store packages.
        /// </summary>
        StoreImagesLoaded                = Store,
        FEATURE_STORE_BLITZY_BIRTHDATE_PROMO = Store,
        /// <summary>
        /// The new friends center's bundles (its popup, map gift tutorial) load with the new
        /// friends center, which the map panel preloads; the friends' slide-out notifications
        /// (BNG) with the notifications; the friends sync popups with the lobby's first load.
        /// </summary>
        FriendCenter                     = NewFriendsCenter,
        /// <summary>
        /// The tournament bingo-inflow round summary's preload (BB.Bingo PlayerTournamentViewsFactory).
        /// </summary>
        Assets                           = PlayerTournamentRoundSummary,
        NFCTutorialMap                   = NewFriendsCenter,
        BNG                              = Notifications,
        SlideoutNotification             = Notifications,
        LobbyLoaded                      = Initial,
        /// <summary>
        /// The inventory's bundle is listed at login; the wheel of offers preloads the inventory's
        /// common popup packages; the collection-complete popup's packages.
        /// </summary>
        UserLoggedIn                     = Login,
        PopupInventoryCommon             = Inventory,
        PopupCollectionComplete          = CollectionComplete,
        /// <summary>
        /// The gacha mini-game's preload at the end of the running round: the bingo packages.
        /// </summary>
        RoundRunning_End                 = Bingo,

        // Values the package list names by weight: the sum of the flags above.
        WEIGHT_2 = 2,
        WEIGHT_4 = 4,
        WEIGHT_8 = 8,
        WEIGHT_16 = 16,
        WEIGHT_24 = 24,
        WEIGHT_40 = 40,
        WEIGHT_64 = 64,
        WEIGHT_128 = 128,
        WEIGHT_256 = 256,
        WEIGHT_512 = 512,
        WEIGHT_1024 = 1024,
        WEIGHT_2048 = 2048,
        WEIGHT_4096 = 4096,
        WEIGHT_4160 = 4160,
        WEIGHT_5184 = 5184,
        WEIGHT_8192 = 8192,
        WEIGHT_12296 = 12296,
        WEIGHT_12352 = 12352,
        WEIGHT_32768 = 32768,
        WEIGHT_65536 = 65536,
        WEIGHT_73728 = 73728,
        WEIGHT_262152 = 262152,
        WEIGHT_524296 = 524296,
        WEIGHT_2097152 = 2097152,
        WEIGHT_2101248 = 2101248,
        WEIGHT_2322496 = 2322496,
        WEIGHT_16777216 = 16777216,
        General = Initial,
        // The menu panel's bundle (BB.App Panels/Side/Menu MenuPanelPathResolver); no package list names it by weight.
        CheckpointSmallHD = 1L << 38,
        // The Facelift map's friends panel preload (BB.App FaceliftMapPanelUserInterfaceController),
        // on the condition the legacy map picks NewFriendsCenter or FriendsCenter.
        FriendsCenterFeature = NewFriendsCenter,
        RelationsFeature = FriendsCenter,
        // The Facelift map's own featured dock bundle, preloaded before its dock is created.
        FaceliftFeaturedDockPartial = 1L << 39,
        // The new friends centre's bundle as BB.App's OpenFriendsCenterCommand preloads it.
        FriendCenterNew = NewFriendsCenter
    }
}

namespace PackageAttributes
{
    /// <summary>
    /// Resource names that scene resources share.
    /// </summary>
    public static class ResourceNames
    {
        /// <summary>
        /// The scene object of a package; SceneResourceAttribute's default resource.
        /// </summary>
        public const string SceneObject = "scene.object";
    }
}
