using System;

namespace BB.UI.ShowingBehavior
{
    /// <summary>
    /// Each option has its own bit so options combine with |. None also takes a bit, so zero
    /// matches no named option.
    /// </summary>
    [Flags]
    public enum ShowingBehaviorOptions : long
    {
        None = 0x0001,
        Snapshot = 0x0002,
        Fade = 0x0004,
        FadeIn = 0x0008,
        FadeOut = 0x0010,
        Scalable = 0x0020,
        ScaleIn = 0x0040,
        ScaleOut = 0x0080,
        MoveIn = 0x0100,
        MoveOut = 0x0200,
        CancelOnTapOutside = 0x0400,
        Fullscreen = 0x0800,
        BlockHardwareBack = 1L << 12,
        Blur = 1L << 13,
        CanvasGroupFade = 1L << 14,
        CanvasGroupFadeOut = 1L << 15,
        Color = 1L << 16,
        DelayHidingOverlayScale = 1L << 17,
        Fades = 1L << 18,
        GalleryUIGroupBlock = 1L << 19,
        IgnoreGlobalCloseOnRightMouse = 1L << 20,
        ListenFadeClick = 1L << 21,
        ListenStopPopupIfControllerIsDead = 1L << 22,
        LogoMoveUp = 1L << 23,
        MoveFromBottom = 1L << 24,
        MoveToBottom = 1L << 25,
        NoOffClick = 1L << 26,
        PartAnimationAndFadeInOut = 1L << 27,
        PopupSound = 1L << 28,
        PositionCenterScreen = 1L << 29,
        RotatingArrow = 1L << 30,
        Scale = 1L << 31,
        ScaleSome = 1L << 32,
        ShowContentScale = 1L << 33,
        ShowOverlayScale = 1L << 34,
        Sounds = 1L << 35,
        WithAwaitRewards = 1L << 36,
        WithPerformClose = 1L << 37,
        WithRestoreTopmostPopup = 1L << 38,
        AnimatedShow = 1L << 39,
        AnimatedHide = 1L << 40,
        RenderTexture = 1L << 41,
        ShowCommonBottomPanel = 1L << 42,
        HideCommonBottomPanel = 1L << 43,
        NoFade = 1L << 44,
        NoOverlay = 1L << 45,
        AwaitShowing = 1L << 46,
        LockInput = 1L << 47,
        ShowOverlay = 1L << 48,
        DestroyOnHide = 1L << 49,
        ChangeStandaloneBackground = 1L << 50,
        HideWindowShowItems = 1L << 51,
        HideCurrent = 1L << 52,
        LockBackButton = 1L << 53,
        UnlockBackButton = 1L << 54,
        // Options the teams popups set; no showing behaviour reads them.
        FadeInBlocker = 1L << 55,
        Darkening = 1L << 56,
        RotateIn = 1L << 57,
        ShouldBeCancelledIfPopupCached = 1L << 58,
        ShouldBeCancelledIfDictionaryInProgress = 1L << 59,
        ShouldBeCancelledIfDictionaryShowing = 1L << 60,
        // Options the chef popups set; no showing behaviour reads them. The 64 bits are used up, so
        // the hide-side DeferDisable and HideNonVisible share the bits of the show-side DeferDelayed
        // and ShowActive, and the others are other names of existing options.
        CloseRunningState = 1L << 61,
        DeferDelayed = 1L << 62,
        ShowActive = 1L << 63,
        DeferDisable = DeferDelayed,
        HideNonVisible = ShowActive,
        ShowAndHideOverlay = ShowOverlay,
        DestroyPrevious = HideCurrent,
        BlockUntilShown = AwaitShowing,
        UseFullScreen = Fullscreen,
        // The room features' maximized widget popups (BB.Bingo PlainTrail, WomenSoccer): a fade of the background.
        BackgroundFade = Fade,
        Crossfade = Fade,
        // The choose-your-reward popup's and the market's fullscreen popups' names; no showing
        // behaviour reads them and no bit is free (DECISIONS rule 1), so they share the last bits.
        Inner = ShowActive,
        LazyStart = DeferDelayed,
        TweenTime = CloseRunningState,
        MovingUp = DeferDelayed,
        DontSetupNonInteractable = CloseRunningState,
        // The level-up popup's option; nothing reads it, so it shares the bit of the teams' FadeInBlocker.
        FadeCloseOnly = FadeInBlocker,
        // Names the dice and pvp popups set; no showing behaviour reads them either, so the ones
        // that are not other names of existing options share the last bits with the chef options.
        NoTapOutside = NoOffClick,
        NoDim = NoOverlay,
        FullscreenPopup = Fullscreen,
        NeedsCustomClose = CloseRunningState,
        ShowSnapshot = Snapshot,
        ShowFade = FadeIn,
        HideFade = FadeOut,
        FullyHideParent = DeferDelayed,
        ShowRewards = ShowActive,
        // Other names the gift center's showing behaviour uses: it scales on both axes with the
        // ScalableSettings it sets (Scalable), fades the alpha (Fade) and locks input (LockInput).
        ScaleX = Scalable,
        ScaleY = Scalable,
        FadeAlpha = Fade,
        InputLock = LockInput,
        // The store freebies' reward popup: an animated show with a fade in, an animated hide.
        OpeningAnimationAndFadeInAnimation = AnimatedShow | FadeIn,
        ClosingAnimation = AnimatedHide,
        // Names the bingo room's mini-games and popups set: other names of existing options, or,
        // where none fits, the bits of the chef options that nothing reads.
        AllowControllerInput = DeferDelayed,
        IgnoreBack = BlockHardwareBack,
        JustShow = None,
        LogBack = CloseRunningState,
        Overlay = ShowOverlay,
        ShowBottomBar = ShowCommonBottomPanel,
        UseFadeInSettings = FadeIn,
        UseFadeOutSettings = FadeOut,
        WithAnimation = AnimatedShow,
        WithDimmer = ShowOverlay,
        // The you-can-win board's popup plays its show animation (like WithAnimation).
        PlayShowAnimation = AnimatedShow,
        // Names the slots' paytable behaviour sets; no showing behaviour reads them: Lock is another
        // name of LockInput, and the others share the last bits with the chef options.
        Lock = LockInput,
        KeepLock = CloseRunningState,
        CoverConstantViews = DeferDelayed,
        Rich = ShowActive,
        // Names the dice board's and the albums' popups set; nothing reads them, so they are other
        // names of existing options or share the last bits like the names above.
        Show = AnimatedShow,
        Hide = AnimatedHide,
        Bounce = ScaleIn,
        ActiveAndVisible = ShowActive,
        Animate = AnimatedShow,
        AnimateFade = Fade,
        AnimateMove = MoveIn,
        AnimateScaleInOut = Scalable,
        BlockInput = LockInput,
        WaitForAnimation = AwaitShowing,
        // The chef tier level-up popup's names of existing options.
        UiMask = ShowOverlay,
        DisableClick = LockInput,
        // The chef ingredient info popup's names of existing options.
        PlayFadeInAnimation = FadeIn,
        PlayScaleInAnimation = ScaleIn,
        DisableInput = LockInput,
        RewardsComponentSetup = WithAwaitRewards,
        // The chef collect-ingredients popup's names of existing options.
        BlockViewInput = LockInput,
        WaitForShow = AwaitShowing,
        WaitForHide = AnimatedHide,
        Ui = ShowOverlay,
        // The chef garden's close confirmation and tiers map popups' names; no showing behaviour
        // reads them: other names of existing options (over the overlay; other views hidden while
        // shown and the topmost popup restored on hide), or the last bits like the chef options.
        OverlayUI = ShowOverlay,
        BackgroundUI = DeferDelayed,
        DismissOnGlobalBackButtonIfFillBackButtonParameters = CloseRunningState,
        KeepBackgroundUIIfFullscreen = ShowActive,
        HideOthers = HideCurrent,
        ShowOthers = WithRestoreTopmostPopup,
        // The pvp milestone rewards popup's names of existing options (it scales out on show, back on hide).
        AnimateTransformScaleToDestination = ScaleIn,
        AnimateTransformScaleToOrigin = ScaleOut,
        // The albums' recompletion popups clear this name; nothing reads it, so it shares the bit of the chef options.
        BeforeShow = CloseRunningState,
        // The featured docks' popups: shown in their parent (Parent), the expanded one over the
        // screen (Screen); nothing reads them, so they share the last bits like the names above.
        Parent = DeferDelayed,
        Screen = ShowActive,
        // The postcard's names: it moves in and out with the move settings it sets (MoveIn | MoveOut);
        // nothing reads Visibility, so it is another name of ShowActive like ActiveAndVisible.
        Move = MoveIn | MoveOut,
        Visibility = ShowActive,
        // The joker popups' names; nothing reads them: other names of the hide and destroy options.
        HideOnComplete = AnimatedHide,
        DisposeOnComplete = DestroyOnHide,
        // The dice meta mini game's names; nothing reads them, so they share the last bits like the names above.
        ShowWhileIgnoringInputManager = DeferDelayed,
        ShowWhileIgnoringParentState = ShowActive,
        SafeAreaVisible = CloseRunningState,
        // The menu panel's names (BB.App Panels/Side/Menu): an animated show over the overlay.
        ShowingVfx = AnimatedShow,
        UseBackBlueOverlay = ShowOverlay,
        // The standalone tutorial's menu panel: nothing reads these, so they share the last bits like the names above.
        ReverseCloseAnimation = CloseRunningState,
        Behind = DeferDelayed,
        // The featured deck popup's fade (with the fade settings it sets): other names of FadeIn and FadeOut.
        OpenFadeFromUnderside = FadeIn,
        OpenFadeToUpper = FadeIn,
        CloseFadeFromUpper = FadeOut,
        CloseFadeToUnderside = FadeOut,
        // The gradual unlock popups' names; nothing reads them: other names of existing options (the
        // current screen hidden, the overlay, the animated show and hide, the hide-side name of
        // BlockUntilShown, the content view active like ActiveAndVisible), or the last bits like the
        // chef options.
        DeactivateScreen = HideCurrent,
        OverlayFlow = ShowOverlay,
        IntroFlow = AnimatedShow,
        AnimatePopup = AnimatedShow,
        OutroFlow = AnimatedHide,
        PlayAnimated = AnimatedShow,
        BlockTokenOnHiding = AwaitShowing,
        SetContentViewActive = ShowActive,
        ActivateScreens = ShowActive,
        InactivateFlow = CloseRunningState,
        QueueWhenBlocked = CloseRunningState,
        SwitchOfCanvas = DeferDelayed,
        // The craft fullscreen popups' fading background is the dimmer overlay (like WithDimmer);
        // the blast popup's DontRememberGroup is read by nothing, so it shares a chef bit.
        FadeBackground = ShowOverlay,
        DontRememberGroup = CloseRunningState,
        // The obstacle trail's mini-game popups; nothing reads them: other names of existing options
        // (the fade, tap to close, the back button blocked, the overlay), or the last bits like the
        // chef options.
        Fading = Fade,
        HasClickItself = CancelOnTapOutside,
        HasBackButton = BlockHardwareBack,
        TransparentBackground = NoOverlay,
        RefreshOnLaunch = CloseRunningState,
        KeepVisibility = ShowActive,
        FakeVisibility = DeferDelayed,
        // The hammer mini-game's fade held until its content has loaded; nothing reads it, so it
        // shares the last bits like the names above.
        DelayShowAnimatedAtLoad = DeferDelayed,
        // BB.App's friends panel and centre: a popup cancelled with its context, the main menu opened behind it
        // and a silent show; nothing reads them, so they share bits like the names above.
        ContextCancellable = ListenStopPopupIfControllerIsDead,
        OpenMainMenu = DeferDelayed,
        NoSound = CloseRunningState,
        // The secret key mini-game keeps game and interface views active while it shows (like ActivateScreens).
        ShowGameAndInterfaceComponents = ShowActive,
        // The thanksgiving maximized widget popup waits for its assets on show: another name of AwaitShowing.
        WaitAssetsOnShow = AwaitShowing,
        // The bee map popup fades the screen while it shows.
        ShouldFadeScreenTransitionWhileShowing = Fade,
        // The gacha mini-game shows and hides as an always-shown widget; nothing reads it, so it shares ShowActive.
        ShowAsAlwaysWidget = ShowActive,
        // The big win's jackpot wheel popup may show during the end of the round; nothing reads it, so it shares the last bits like the names above.
        AllowDuring = DeferDelayed,
        // The doors mini game fades in and out with the fade settings it sets (like BackgroundFade).
        MiniGameFade = Fade
    }
}
