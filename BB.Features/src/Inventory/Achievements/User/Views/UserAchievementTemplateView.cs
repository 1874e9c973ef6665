/*
 * Renders one achievement entry from a UserAchievementViewModel by sending named state-machine
 * events to nodes of a scene object and setting their texts. SetData stores the model and points
 * the remote image node at its resource path. It then picks the item size, background and
 * collection type before dispatching to one of eight As... methods, chosen by the collected, open,
 * gameplay, locked and join-elite flags. Each As... method combines small shared helpers that show
 * or hide nodes and write texts, so each layout sets the elements it depends on.
 * InitializeComponents fills the scene node fields, the constructor wires the three size buttons
 * to the model's DoClick, and ItemSize reports the bounds of the size button the chosen layout
 * uses.
 */
namespace BB.Features.Inventory.Achievements.User.Views
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading.Tasks;
    using BB;
    using BB.Assets;
    using BB.Assets.Download;
    using BB.Features.City.Models;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Models;
    using BB.Features.Resources.Remote;
    using BB.MonosyneExt;
    using BB.Utils;
    using ContentSystem.Scenes;
    using Monosyne;
    using Monosyne.Assets.Download.Views;
    using Monosyne.Components;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.MVC;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using PackageAttributes;

    #endregion


    /// <summary>
    /// The attribute names the scene package and object file, and the ids looked up in
    /// InitializeComponents are searched in that object's nodes.
    /// </summary>
    [SceneResource("builtin/features/inventory/inventory", "achievements_template_merge.object")]
    public class UserAchievementTemplateView
        : UiControl,
          IUserAchievementTemplateView
    {
        /// <summary>
        /// Subtitle text for the join-elite layout; it is written after AsOpenCommon has set the
        /// description, so it replaces it.
        /// </summary>
        private const string JoinEliteToPlay = "Join ELITE to Play!";

        private const float MinProgressDefaultValue = 0;

        /// <summary>
        /// Passed as the first SetValues argument in both progress branches, and also as the second
        /// argument in the locked branch, so a locked bar gets value 0 rather than the model's
        /// collected count.
        /// </summary>
        private const float EmptyProgressDefaultValue = 0;

        /// <summary>
        /// Used as the third SetValues argument for locked entries, the position that carries
        /// TotalItems in the unlocked branch, so a locked bar gets 0 to 1 instead of the model's
        /// counts.
        /// </summary>
        private const float MazProgressDefaultValue = 1;

        /// <summary>
        /// ToShort shortens amounts above this to whole thousands with a K suffix; 9999 itself is
        /// still shown in full.
        /// </summary>
        private const int MaxAmount = 9999;

        /// <summary>
        /// Single-element list holding the root node, returned unchanged by Views.
        /// </summary>
        private readonly IReadOnlyList<GameComponent> _views;

        /// <summary>
        /// Shows the achievement image named by the model's ResourcePath; the constructor wraps it
        /// in an effect node parented under the placeholder.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        /// <summary>
        /// Set by SetData and read by the size-button click handlers; it is null until the first
        /// SetData call.
        /// </summary>
        private UserAchievementViewModel _viewModel;

        /// <summary>
        /// Starts as size1's bounds and is replaced by SetItemSize on every SetData, so it matches
        /// the size event last sent to _size_cont.
        /// </summary>
        private Size _itemSize;

        /// <summary>
        /// The body reads _achievements_placeholder and the size buttons, so InitializeComponents
        /// must have filled those fields before it runs, or these lines dereference null.
        /// </summary>
        public UserAchievementTemplateView(ContainerNode rootNode, IHierarchicContentManager contentManager, IRemoteResourceLoader remoteResourceLoader) : base(rootNode, contentManager)
        {
            _views = new[]
                     {
                         (GameComponent) rootNode,
                     };

            // The remote node takes the placeholder's bounds so the loaded image occupies the same
            // rectangle.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader)
            {
                BoundingRect = _achievements_placeholder.BoundingRect,
            };

            // The effect node displays the remote node through SetView and is registered as its
            // owner with AddOwnership; only the effect node is added as a child of the
            // placeholder.
            var node = new ShadowAndGlowEffectNode(Game);
            node.SetView(_remoteResourceNode);
            node.AddOwnership(_remoteResourceNode);
            _achievements_placeholder.AddChild(node);

            // All three size buttons forward to DoClick on whichever model SetData stored last; a
            // click before any SetData call would dereference a null _viewModel.
            _size1.Clicked += () => _viewModel.DoClick();
            _size2.Clicked += () => _viewModel.DoClick();
            _size3.Clicked += () => _viewModel.DoClick();

            // Initial value, used until SetData runs SetItemSize.
            _itemSize = _size1.BoundingRect.Size();
        }

        public IReadOnlyList<GameComponent> Views
        {
            get
            {
                return _views;
            }
        }

        public Size ItemSize
        {
            get
            {
                return _itemSize;
            }
        }

        public void SetData(UserAchievementViewModel model, int tag = 0)
        {
            _viewModel = model;
            // Assigned on every call so the image follows the current model's ResourcePath.
            _remoteResourceNode.Path = _viewModel.ResourcePath;

            // Layout setup runs before the state branch because it depends only on the flags, not
            // on which As... method is chosen. Example: uncollected, open, not gameplay, IsLocked
            // true and IsJoinElite true routes to AsOpenUncollectedLocked, while size and
            // background still come out as size3 and the small yellow background from IsJoinElite.
            SetItemSize(_viewModel);
            SetItemBackground(_viewModel);
            SetItemType(_viewModel);

            // Collected entries split only on IsOpen and gameplay; IsLocked and IsJoinElite are
            // not consulted on this side.
            if (_viewModel.IsCollected)
            {
                if (_viewModel.IsOpen)
                {
                    if (_viewModel.Category == AchievementCategory.Gameplay)
                    {
                        AsOpenCollectedGameplay(_viewModel);
                    }
                    else
                    {
                        AsOpenCollected(_viewModel);
                    }
                    return;
                }

                AsCloseCollected(_viewModel);
                return;
            }

            // The order of tests sets precedence for open uncollected entries: gameplay first,
            // then locked, then join-elite, and otherwise the plain open layout with progress.
            if (_viewModel.IsOpen)
            {
                if (_viewModel.Category == AchievementCategory.Gameplay)
                {
                    AsOpenUncollectedGameplay(_viewModel);
                    return;
                }
                if (_viewModel.IsLocked)
                {
                    AsOpenUncollectedLocked(_viewModel);
                    return;
                }
                if (_viewModel.IsJoinElite)
                {
                    AsOpenUncollectedJoinElite(_viewModel);
                    return;
                }
                AsOpenUncollected(_viewModel);
                return;
            }

            // The remaining case of the four IsCollected and IsOpen combinations: closed and not
            // collected.
            AsCloseUncollected(_viewModel);
        }

        /// <summary>
        /// Sends the size event and copies that button's bounds into _itemSize, so the two agree.
        /// Open gameplay entries and open uncollected join-elite entries use size3, other open
        /// entries size2, and closed entries size1. Example: open, not gameplay, IsJoinElite true
        /// and IsCollected true gives size2, because the join-elite rule applies only while
        /// uncollected.
        /// </summary>
        private void SetItemSize(UserAchievementViewModel viewModel)
        {
            if (viewModel.IsOpen)
            {
                if (viewModel.Category == AchievementCategory.Gameplay ||
                    (viewModel.IsJoinElite && !viewModel.IsCollected))
                {
                    Size_cont_Size3();
                    _itemSize = _size3.BoundingRect.Size();
                    return;
                }
                
                Size_cont_Size2();
                _itemSize = _size2.BoundingRect.Size();
                return;
            }

            Size_cont_Size1();
            _itemSize = _size1.BoundingRect.Size();
        }

        /// <summary>
        /// Uses the same open condition as SetItemSize, so size3 pairs with the small yellow
        /// background and size2 with the full yellow one. Closed entries alternate by OrderId
        /// parity: even gives light blue, odd gives blue, and collected ones take the alpha
        /// variant. Example: OrderId 7, closed and collected: 7 % 2 is 1, so Bg_BgBlueAlpha. A
        /// negative odd OrderId yields -1 and also lands in the blue branch.
        /// </summary>
        private void SetItemBackground(UserAchievementViewModel viewModel)
        {
            if (viewModel.IsOpen)
            {
                if (viewModel.Category == AchievementCategory.Gameplay ||
                    (viewModel.IsJoinElite && !viewModel.IsCollected))
                {
                    Bg_BgYellowSmall();
                }
                else
                {
                    Bg_BgYellow();
                }
            }
            else
            {
                if (viewModel.OrderId % 2 == 0)
                {
                    if (viewModel.IsCollected)
                    {
                        Bg_BgLightblueAlpha();
                    }
                    else
                    {
                        Bg_BgLightblue();
                    }
                }
                else
                {
                    if (viewModel.IsCollected)
                    {
                        Bg_BgBlueAlpha();
                    }
                    else
                    {
                        Bg_BgBlue();
                    }
                }
            }
        }

        /// <summary>
        /// Only Card and Puzzle send an event; any other CollectionType leaves _collection_type in
        /// the state it already had.
        /// </summary>
        private void SetItemType(UserAchievementViewModel viewModel)
        {
            switch (viewModel.CollectionType)
            {
                case CollectionType.Card:
                    Collection_type_Card();
                    break;
                case CollectionType.Puzzle:
                    Collection_type_Puzzle();
                    break;
            }
        }

        /// <summary>
        /// Closed layouts call AsCloseCommon instead of AsOpenCommon, so the icon is the visible
        /// marker: dark here, with the check mark hidden.
        /// </summary>
        private void AsCloseUncollected(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsCloseCommon();
            AsUncollectedCommon(viewModel);

            Achievement_icon_Dark();
            Check_win_Hide();
        }

        /// <summary>
        /// Collected closed entries show the win icon; AsCollectedCommon has already shown the
        /// check mark and hidden the reward amounts.
        /// </summary>
        private void AsCloseCollected(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsCloseCommon();
            AsCollectedCommon();

            Achievement_icon_Win();

            HideCredits();
            HideCoins();
        }

        /// <summary>
        /// Full open layout for an entry in progress: description, progress, one-time reward and
        /// daily reward.
        /// </summary>
        private void AsOpenUncollected(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsOpenWithProgress(viewModel);
            AsUncollectedCommon(viewModel);
            AsOpenUncollectedCommon(viewModel);

            Bg_achievements_Show();
            Subtitle_Show();
        }

        /// <summary>
        /// Same helpers as AsOpenUncollected with progress applied last; SetData only routes here
        /// when IsLocked is true, so AsOpenWithProgress takes its locked branch.
        /// </summary>
        private void AsOpenUncollectedLocked(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsUncollectedCommon(viewModel);
            AsOpenUncollectedCommon(viewModel);

            AsOpenWithProgress(viewModel);
        }

        /// <summary>
        /// No progress call here; after the shared helpers it puts the join button in its up state
        /// and overwrites the subtitle that AsOpenCommon just wrote.
        /// </summary>
        private void AsOpenUncollectedJoinElite(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsUncollectedCommon(viewModel);
            AsOpenUncollectedCommon(viewModel);

            Join_elite_button_Up();
            _text_subtitle.SetText(JoinEliteToPlay);
        }

        /// <summary>
        /// Gameplay entries get the shared open-uncollected setup but no progress update.
        /// </summary>
        private void AsOpenUncollectedGameplay(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsUncollectedCommon(viewModel);
            AsOpenUncollectedCommon(viewModel);
        }

        /// <summary>
        /// Collected open entries show the collection date and then progress, which reads Complete
        /// when IsLocked is false.
        /// </summary>
        private void AsOpenCollected(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsCollectedCommon();
            AsOpenCollectedCommon(viewModel);
            AsOpenWithProgress(viewModel);
        }

        /// <summary>
        /// Collected gameplay entries keep the date but skip the progress update.
        /// </summary>
        private void AsOpenCollectedGameplay(UserAchievementViewModel viewModel)
        {
            AsCommon(viewModel);
            AsOpenCommon(viewModel);
            AsCollectedCommon();
            AsOpenCollectedCommon(viewModel);
        }

        private void AsCommon(UserAchievementViewModel viewModel)
        {
            // Every layout writes the model's Name to the text_city node.
            _text_city.SetText(viewModel.Name);
        }

        /// <summary>
        /// Hides the elements that open layouts show, including the image placeholder, so a closed
        /// entry shows none of an earlier open model's content.
        /// </summary>
        private void AsCloseCommon()
        {
            Bg_achievements_Hide();
            _achievements_placeholder.Visible = false;
            Text_date_Hide();
            Subtitle_Hide();
            HideDailyCredits();
            HideDailyCoins();
            Progress_cont_Hide();
            Text_date_Hide();
            Join_elite_button_Hide();
        }

        /// <summary>
        /// Shows the placeholder and description and hides the achievement icon and join button;
        /// the join-elite layout turns the button back on afterwards.
        /// </summary>
        private void AsOpenCommon(UserAchievementViewModel viewModel)
        {
            Bg_achievements_Show();
            _achievements_placeholder.Visible = true;
            Subtitle_Show();
            _text_subtitle.SetText(viewModel.Description);
            Achievement_icon_Hide();
            Join_elite_button_Hide();
        }

        /// <summary>
        /// A locked entry gets the dark progress state, an empty bar and the text Locked regardless
        /// of its counts. Otherwise the bar takes CollectedItems and TotalItems, and the label
        /// reads Complete when collected or collected/total otherwise; for example 3 of 10 items
        /// shows 3/10.
        /// </summary>
        private void AsOpenWithProgress(UserAchievementViewModel viewModel)
        {
            if (viewModel.IsLocked)
            {
                Progress_cont_Dark();
                _progress_achievements.Numeric.SetValues(EmptyProgressDefaultValue, EmptyProgressDefaultValue, MazProgressDefaultValue);
                _text_progress.SetText("Locked");
            }
            else
            {
                Progress_cont_Show();
                _progress_achievements.Numeric.SetValues(EmptyProgressDefaultValue, viewModel.CollectedItems, viewModel.TotalItems);
                _text_progress.SetText(viewModel.IsCollected ? "Complete" : string.Format("{0}/{1}", viewModel.CollectedItems, viewModel.TotalItems));
            }
        }

        /// <summary>
        /// Credits take precedence over coins when both are positive, because both use the
        /// credits_coins_asset node and the text_num text; with neither positive that slot is
        /// hidden. Example: Credits 0 and Coins 500 shows the coins icon with 500.
        /// </summary>
        private void AsUncollectedCommon(UserAchievementViewModel viewModel)
        {
            Check_win_Hide();

            if (viewModel.Credits > 0)
            {
                SetCredits(viewModel.Credits);
            }
            else if (viewModel.Coins > 0)
            {
                SetCoins(viewModel.Coins);
            }
            else
            {
                HideCredits();
                HideCoins();
            }
        }

        private void AsOpenUncollectedCommon(UserAchievementViewModel viewModel)
        {
            // The placeholder tint is black here and white in AsOpenCollectedCommon, so every
            // layout that ends in one of these two helpers sets the tint for the current model.
            _achievements_placeholder.TransformModel.Color = Color.Black;
            // Daily rewards follow the same precedence as AsUncollectedCommon: daily credits
            // first, then daily coins, otherwise both hidden.
            if (viewModel.DailyCredits > 0)
            {
                SetDailyCredits(viewModel.DailyCredits);
            }
            else if (viewModel.DailyCoins > 0)
            {
                SetDailyCoins(viewModel.DailyCoins);
            }
            else
            {
                HideDailyCredits();
                HideDailyCoins();
            }
        }

        /// <summary>
        /// Collected entries show the check mark, and this helper hides the one-time and daily
        /// reward amounts.
        /// </summary>
        private void AsCollectedCommon()
        {
            Check_win_Show();

            HideCredits();
            HideCoins();
            HideDailyCredits();
            HideDailyCoins();
        }

        private void AsOpenCollectedCommon(UserAchievementViewModel viewModel)
        {
            _achievements_placeholder.TransformModel.Color = Color.White;
            Text_date_Show();
            // Invariant short date pattern is month/day/year with two-digit month and day, so the
            // text does not vary with the device culture.
            _text_date_text_date.SetText(viewModel.CollectedDate.ToString("d", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Switches the shared asset node to credits and fills text_num; SetCoins writes the same
        /// nodes, so the later call decides what is shown.
        /// </summary>
        private void SetCredits(int credits)
        {
            Credits_coins_asset_Credits();
            Text_amount_cont_Show();
            _text_num.SetText(ToShort(credits));
        }

        /// <summary>
        /// Sends the same two events as HideCoins, since both rewards share one slot.
        /// </summary>
        private void HideCredits()
        {
            Credits_coins_asset_Hide();
            Text_amount_cont_Hide();
        }

        /// <summary>
        /// Daily amounts use their own asset node and the text_credits_credits text, separate from
        /// the one-time reward slot, so both can show together.
        /// </summary>
        private void SetDailyCredits(int dailyCredits)
        {
            Daily_credits_img_NewIcon();
            Credits_coins_dayli_asset_Credits();
            Text_amount_dayli_Show();
            _text_credits_credits.SetText(ToShort(dailyCredits));
        }

        private void HideDailyCredits()
        {
            Daily_coins_img_NewIcon();
            Credits_coins_dayli_asset_Hide();
            Text_amount_dayli_Hide();
        }

        private void SetCoins(int coins)
        {
            Credits_coins_asset_Coins();
            Text_amount_cont_Show();
            _text_num.SetText(ToShort(coins));
        }

        private void HideCoins()
        {
            Credits_coins_asset_Hide();
            Text_amount_cont_Hide();
        }

        /// <summary>
        /// Counterpart of SetDailyCredits for coins, writing the same daily nodes.
        /// </summary>
        private void SetDailyCoins(int dailyCoins)
        {
            Daily_coins_img_NewIcon();
            Credits_coins_dayli_asset_Coins();
            Text_amount_dayli_Show();
            _text_credits_credits.SetText(ToShort(dailyCoins));
        }

        private void HideDailyCoins()
        {
            Credits_coins_dayli_asset_Hide();
            Text_amount_dayli_Hide();
        }

        /// <summary>
        /// Integer division truncates: 12345 becomes 12 and shows as 12K, and 10999 becomes 10 and
        /// shows as 10K. Values up to 9999, including zero and negatives, are formatted unchanged.
        /// </summary>
        private static string ToShort(int amount)
        {
            string amountText;
            if (amount > MaxAmount)
            {
                amount /= 1000;
                amountText = amount.ToCommaSeparatedString() + "K";
    
            }
            else
            {
                amountText = amount.ToCommaSeparatedString();
            }
    
            return amountText;
        }

        #region StateMachine Methods

        #region _bg

        /// <summary>
        /// Each helper below sends one named event to a node's StateMachine; its _Async twin passes
        /// the same event through SendEventAsync and returns that Task.
        /// </summary>
        private void Bg_BgBlue()
        {
            _bg.StateMachine.SendEvent("bg_blue");
        }

        private Task Bg_BgBlue_Async()
        {
            return SendEventAsync(_bg, "bg_blue");
        }

        private void Bg_BgLightblue()
        {
            _bg.StateMachine.SendEvent("bg_lightblue");
        }

        private Task Bg_BgLightblue_Async()
        {
            return SendEventAsync(_bg, "bg_lightblue");
        }

        private void Bg_BgBlueAlpha()
        {
            _bg.StateMachine.SendEvent("bg_blue_alpha");
        }

        private Task Bg_BgBlueAlpha_Async()
        {
            return SendEventAsync(_bg, "bg_blue_alpha");
        }

        private void Bg_BgLightblueAlpha()
        {
            _bg.StateMachine.SendEvent("bg_lightblue_alpha");
        }

        private Task Bg_BgLightblueAlpha_Async()
        {
            return SendEventAsync(_bg, "bg_lightblue_alpha");
        }

        private void Bg_BgYellow()
        {
            _bg.StateMachine.SendEvent("bg_yellow");
        }

        private Task Bg_BgYellow_Async()
        {
            return SendEventAsync(_bg, "bg_yellow");
        }

        private void Bg_BgYellowSmall()
        {
            _bg.StateMachine.SendEvent("bg_yellow_small");
        }

        private Task Bg_BgYellowSmall_Async()
        {
            return SendEventAsync(_bg, "bg_yellow_small");
        }

        #endregion // _bg

        #region _size_cont

        /// <summary>
        /// SetItemSize sends one of these and then reads the matching size button's bounds.
        /// </summary>
        private void Size_cont_Size1()
        {
            _size_cont.StateMachine.SendEvent("size1");
        }

        private Task Size_cont_Size1_Async()
        {
            return SendEventAsync(_size_cont, "size1");
        }

        private void Size_cont_Size2()
        {
            _size_cont.StateMachine.SendEvent("size2");
        }

        private Task Size_cont_Size2_Async()
        {
            return SendEventAsync(_size_cont, "size2");
        }

        private void Size_cont_Size3()
        {
            _size_cont.StateMachine.SendEvent("size3");
        }

        private Task Size_cont_Size3_Async()
        {
            return SendEventAsync(_size_cont, "size3");
        }

        #endregion // _size_cont

        #region _size1

        private void Size1_Up()
        {
            _size1.StateMachine.SendEvent("up");
        }

        private Task Size1_Up_Async()
        {
            return SendEventAsync(_size1, "up");
        }

        #endregion // _size1

        #region _size2

        private void Size2_Up()
        {
            _size2.StateMachine.SendEvent("up");
        }

        private Task Size2_Up_Async()
        {
            return SendEventAsync(_size2, "up");
        }

        #endregion // _size2

        #region _size3

        private void Size3_Up()
        {
            _size3.StateMachine.SendEvent("up");
        }

        private Task Size3_Up_Async()
        {
            return SendEventAsync(_size3, "up");
        }

        #endregion // _size3

        #region _collection_type

        /// <summary>
        /// Sent only from SetItemType.
        /// </summary>
        private void Collection_type_Card()
        {
            _collection_type.StateMachine.SendEvent("card");
        }

        private Task Collection_type_Card_Async()
        {
            return SendEventAsync(_collection_type, "card");
        }

        private void Collection_type_Puzzle()
        {
            _collection_type.StateMachine.SendEvent("puzzle");
        }

        private Task Collection_type_Puzzle_Async()
        {
            return SendEventAsync(_collection_type, "puzzle");
        }

        #endregion // _collection_type

        #region _achievement_icon

        /// <summary>
        /// Closed layouts send dark or win, and AsOpenCommon sends hide.
        /// </summary>
        private void Achievement_icon_Dark()
        {
            _achievement_icon.StateMachine.SendEvent("dark");
        }

        private Task Achievement_icon_Dark_Async()
        {
            return SendEventAsync(_achievement_icon, "dark");
        }

        private void Achievement_icon_Win()
        {
            _achievement_icon.StateMachine.SendEvent("win");
        }

        private Task Achievement_icon_Win_Async()
        {
            return SendEventAsync(_achievement_icon, "win");
        }

        private void Achievement_icon_Hide()
        {
            _achievement_icon.StateMachine.SendEvent("hide");
        }

        private Task Achievement_icon_Hide_Async()
        {
            return SendEventAsync(_achievement_icon, "hide");
        }

        #endregion // _achievement_icon

        #region _credits_coins_asset

        /// <summary>
        /// Used by SetCredits, SetCoins and the hide helpers for the one-time reward slot.
        /// </summary>
        private void Credits_coins_asset_Credits()
        {
            _credits_coins_asset.StateMachine.SendEvent("credits");
        }

        private Task Credits_coins_asset_Credits_Async()
        {
            return SendEventAsync(_credits_coins_asset, "credits");
        }

        private void Credits_coins_asset_Coins()
        {
            _credits_coins_asset.StateMachine.SendEvent("coins");
        }

        private Task Credits_coins_asset_Coins_Async()
        {
            return SendEventAsync(_credits_coins_asset, "coins");
        }

        private void Credits_coins_asset_Hide()
        {
            _credits_coins_asset.StateMachine.SendEvent("hide");
        }

        private Task Credits_coins_asset_Hide_Async()
        {
            return SendEventAsync(_credits_coins_asset, "hide");
        }

        #endregion // _credits_coins_asset

        #region _check_win

        /// <summary>
        /// Show comes from AsCollectedCommon, hide from AsUncollectedCommon and AsCloseUncollected.
        /// </summary>
        private void Check_win_Hide()
        {
            _check_win.StateMachine.SendEvent("hide");
        }

        private Task Check_win_Hide_Async()
        {
            return SendEventAsync(_check_win, "hide");
        }

        private void Check_win_Show()
        {
            _check_win.StateMachine.SendEvent("show");
        }

        private Task Check_win_Show_Async()
        {
            return SendEventAsync(_check_win, "show");
        }

        #endregion // _check_win

        #region _bg_achievements

        /// <summary>
        /// Shown by open layouts and hidden by AsCloseCommon.
        /// </summary>
        private void Bg_achievements_Hide()
        {
            _bg_achievements.StateMachine.SendEvent("hide");
        }

        private Task Bg_achievements_Hide_Async()
        {
            return SendEventAsync(_bg_achievements, "hide");
        }

        private void Bg_achievements_Show()
        {
            _bg_achievements.StateMachine.SendEvent("show");
        }

        private Task Bg_achievements_Show_Async()
        {
            return SendEventAsync(_bg_achievements, "show");
        }

        #endregion // _bg_achievements

        #region _credits_coins_dayli_asset

        /// <summary>
        /// Daily reward asset node, written by SetDailyCredits, SetDailyCoins and the daily hide
        /// helpers.
        /// </summary>
        private void Credits_coins_dayli_asset_Hide()
        {
            _credits_coins_dayli_asset.StateMachine.SendEvent("hide");
        }

        private Task Credits_coins_dayli_asset_Hide_Async()
        {
            return SendEventAsync(_credits_coins_dayli_asset, "hide");
        }

        private void Credits_coins_dayli_asset_Credits()
        {
            _credits_coins_dayli_asset.StateMachine.SendEvent("credits");
        }

        private Task Credits_coins_dayli_asset_Credits_Async()
        {
            return SendEventAsync(_credits_coins_dayli_asset, "credits");
        }

        private void Credits_coins_dayli_asset_Coins()
        {
            _credits_coins_dayli_asset.StateMachine.SendEvent("coins");
        }

        private Task Credits_coins_dayli_asset_Coins_Async()
        {
            return SendEventAsync(_credits_coins_dayli_asset, "coins");
        }

        #endregion // _credits_coins_dayli_asset

        #region _daily_credits_img

        private void Daily_credits_img_OldIcon()
        {
            _daily_credits_img.StateMachine.SendEvent("old_icon");
        }

        private Task Daily_credits_img_OldIcon_Async()
        {
            return SendEventAsync(_daily_credits_img, "old_icon");
        }

        /// <summary>
        /// Sent by the daily helpers before they switch the daily asset node.
        /// </summary>
        private void Daily_credits_img_NewIcon()
        {
            _daily_credits_img.StateMachine.SendEvent("new_icon");
        }

        private Task Daily_credits_img_NewIcon_Async()
        {
            return SendEventAsync(_daily_credits_img, "new_icon");
        }

        #endregion // _daily_credits_img

        #region _daily_coins_img

        private void Daily_coins_img_OldIcon()
        {
            _daily_coins_img.StateMachine.SendEvent("old_icon");
        }

        private Task Daily_coins_img_OldIcon_Async()
        {
            return SendEventAsync(_daily_coins_img, "old_icon");
        }

        private void Daily_coins_img_NewIcon()
        {
            _daily_coins_img.StateMachine.SendEvent("new_icon");
        }

        private Task Daily_coins_img_NewIcon_Async()
        {
            return SendEventAsync(_daily_coins_img, "new_icon");
        }

        #endregion // _daily_coins_img

        #region _progress_cont

        /// <summary>
        /// Hide comes from closed layouts, dark only for locked entries in AsOpenWithProgress, show
        /// otherwise.
        /// </summary>
        private void Progress_cont_Hide()
        {
            _progress_cont.StateMachine.SendEvent("hide");
        }

        private Task Progress_cont_Hide_Async()
        {
            return SendEventAsync(_progress_cont, "hide");
        }

        private void Progress_cont_Show()
        {
            _progress_cont.StateMachine.SendEvent("show");
        }

        private Task Progress_cont_Show_Async()
        {
            return SendEventAsync(_progress_cont, "show");
        }

        private void Progress_cont_Dark()
        {
            _progress_cont.StateMachine.SendEvent("dark");
        }

        private Task Progress_cont_Dark_Async()
        {
            return SendEventAsync(_progress_cont, "dark");
        }

        #endregion // _progress_cont

        #region _join_elite_button

        /// <summary>
        /// AsOpenCommon and AsCloseCommon hide the button, and AsOpenUncollectedJoinElite puts it
        /// in the up state.
        /// </summary>
        private void Join_elite_button_Hide()
        {
            _join_elite_button.StateMachine.SendEvent("hide");
        }

        private Task Join_elite_button_Hide_Async()
        {
            return SendEventAsync(_join_elite_button, "hide");
        }

        private void Join_elite_button_Up()
        {
            _join_elite_button.StateMachine.SendEvent("up");
        }

        private Task Join_elite_button_Up_Async()
        {
            return SendEventAsync(_join_elite_button, "up");
        }

        #endregion // _join_elite_button

        #region _text_date

        /// <summary>
        /// Shown only by AsOpenCollectedCommon, hidden by AsCloseCommon.
        /// </summary>
        private void Text_date_Hide()
        {
            _text_date.StateMachine.SendEvent("hide");
        }

        private Task Text_date_Hide_Async()
        {
            return SendEventAsync(_text_date, "hide");
        }

        private void Text_date_Show()
        {
            _text_date.StateMachine.SendEvent("show");
        }

        private Task Text_date_Show_Async()
        {
            return SendEventAsync(_text_date, "show");
        }

        #endregion // _text_date

        #region _text_amount_cont

        /// <summary>
        /// Container for text_num, shown with a one-time reward amount.
        /// </summary>
        private void Text_amount_cont_Show()
        {
            _text_amount_cont.StateMachine.SendEvent("show");
        }

        private Task Text_amount_cont_Show_Async()
        {
            return SendEventAsync(_text_amount_cont, "show");
        }

        private void Text_amount_cont_Hide()
        {
            _text_amount_cont.StateMachine.SendEvent("hide");
        }

        private Task Text_amount_cont_Hide_Async()
        {
            return SendEventAsync(_text_amount_cont, "hide");
        }

        #endregion // _text_amount_cont

        #region _text_amount_dayli

        /// <summary>
        /// Container for text_credits_credits, shown with a daily reward amount.
        /// </summary>
        private void Text_amount_dayli_Hide()
        {
            _text_amount_dayli.StateMachine.SendEvent("hide");
        }

        private Task Text_amount_dayli_Hide_Async()
        {
            return SendEventAsync(_text_amount_dayli, "hide");
        }

        private void Text_amount_dayli_Show()
        {
            _text_amount_dayli.StateMachine.SendEvent("show");
        }

        private Task Text_amount_dayli_Show_Async()
        {
            return SendEventAsync(_text_amount_dayli, "show");
        }

        #endregion // _text_amount_dayli

        #region _subtitle

        /// <summary>
        /// Holds text_subtitle; open layouts show it and closed layouts hide it.
        /// </summary>
        private void Subtitle_Hide()
        {
            _subtitle.StateMachine.SendEvent("hide");
        }

        private Task Subtitle_Hide_Async()
        {
            return SendEventAsync(_subtitle, "hide");
        }

        private void Subtitle_Show()
        {
            _subtitle.StateMachine.SendEvent("show");
        }

        private Task Subtitle_Show_Async()
        {
            return SendEventAsync(_subtitle, "show");
        }

        #endregion // _subtitle

        #endregion // StateMachine Methods

        #region SceneGraph References

        /// <summary>
        /// Fields below are assigned by InitializeComponents from node ids in the scene object.
        /// </summary>
        private ControlNode _bg;

        private ControlNode _size_cont;

        private ControlNode _collection_type;

        private ControlNode _credits_coins_asset;

        private ControlNode _check_win;

        private ControlNode _bg_achievements;

        private ControlNode _credits_coins_dayli_asset;

        private ControlNode _progress_cont;

        private Monosyne.Scene.V3.Widgets.ButtonNode _join_elite_button;

        private ControlNode _text_date;

        private ControlNode _text_amount_cont;

        private ControlNode _text_amount_dayli;

        private ControlNode _subtitle;

        private BitmapTextNode _text_city;

        private ControlNode _achievements_placeholder;

        private Monosyne.Scene.V3.Widgets.ButtonNode _size1;

        private Monosyne.Scene.V3.Widgets.ButtonNode _size2;

        private Monosyne.Scene.V3.Widgets.ButtonNode _size3;

        private ControlNode _achievement_icon;

        private ControlNode _daily_credits_img;

        private ControlNode _daily_coins_img;

        /// <summary>
        /// Progress bar inside progress_cont; AsOpenWithProgress sets its values through Numeric.
        /// </summary>
        private Monosyne.Scene.V3.Widgets.ProgressBarNode _progress_achievements;

        private SoundNode _mc_sfxButtonSound;

        private MultilineBitmapTextNode _text_date_text_date;

        private BitmapTextNode _text_num;

        private BitmapTextNode _text_credits_credits;

        private MultilineBitmapTextNode _text_subtitle;

        private NinePatchNode _progress;

        private BitmapTextNode _text_progress;

        /// <summary>
        /// Containers are looked up first because several nodes are searched only inside them: the
        /// size buttons in size_cont, achievement_icon in collection_type, the daily icons in
        /// credits_coins_dayli_asset, and the progress parts in progress_achievements.
        /// base.InitializeComponents runs after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg = _rootNode.FindById<ControlNode>("bg");
            _size_cont = _rootNode.FindById<ControlNode>("size_cont");
            _collection_type = _rootNode.FindById<ControlNode>("collection_type");
            _credits_coins_asset = _rootNode.FindById<ControlNode>("credits_coins_asset");
            _check_win = _rootNode.FindById<ControlNode>("check_win");
            _bg_achievements = _rootNode.FindById<ControlNode>("bg_achievements");
            _credits_coins_dayli_asset = _rootNode.FindById<ControlNode>("credits_coins_dayli_asset");
            _progress_cont = _rootNode.FindById<ControlNode>("progress_cont");
            _join_elite_button = _rootNode.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("join_elite_button");
            _text_date = _rootNode.FindById<ControlNode>("text_date");
            _text_amount_cont = _rootNode.FindById<ControlNode>("text_amount_cont");
            _text_amount_dayli = _rootNode.FindById<ControlNode>("text_amount_dayli");
            _subtitle = _rootNode.FindById<ControlNode>("subtitle");
            _text_city = _rootNode.FindById<BitmapTextNode>("text_city");
            _achievements_placeholder = _rootNode.FindById<ControlNode>("achievements_placeholder");
            // Searched within _size_cont, so this depends on that field being assigned above.
            _size1 = _size_cont.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("size1");
            _size2 = _size_cont.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("size2");
            _size3 = _size_cont.FindById<Monosyne.Scene.V3.Widgets.ButtonNode>("size3");
            _achievement_icon = _collection_type.FindById<ControlNode>("achievement_icon");
            _daily_credits_img = _credits_coins_dayli_asset.FindById<ControlNode>("daily_credits_img");
            _daily_coins_img = _credits_coins_dayli_asset.FindById<ControlNode>("daily_coins_img");
            _progress_achievements = _progress_cont.FindById<Monosyne.Scene.V3.Widgets.ProgressBarNode>("progress_achievements");
            _mc_sfxButtonSound = _join_elite_button.FindById<SoundNode>("mc_sfxButtonSound");
            // This text node has the same id as its container and is found by searching inside
            // _text_date.
            _text_date_text_date = _text_date.FindById<MultilineBitmapTextNode>("text_date");
            _text_num = _text_amount_cont.FindById<BitmapTextNode>("text_num");
            _text_credits_credits = _text_amount_dayli.FindById<BitmapTextNode>("text_credits_credits");
            _text_subtitle = _subtitle.FindById<MultilineBitmapTextNode>("text_subtitle");
            _progress = _progress_achievements.FindById<NinePatchNode>("progress");
            _text_progress = _progress_achievements.FindById<BitmapTextNode>("text_progress");
            base.InitializeComponents();
        }

        #endregion // SceneGraph References
    }
}
