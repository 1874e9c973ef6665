/*
 * Builds the achievements tab that compares the local user with one friend. It looks up scene
 * nodes from the achievements.object resource, places two avatar views into their placeholders,
 * and drives node state machines by sending named events. InitializeComponents fills the node
 * fields, and the constructor body relies on them already being set when it creates the avatars
 * and wires the four category buttons. Callers then fill in both identities with WithUser and
 * WithFriend, which return the same instance for chaining, and set progress text with
 * SetUserReadiness and SetFriendReadiness. OnDispose detaches and releases both avatar views.
 */
using BB.Assets;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.Views;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
    [SceneResource("builtin/features/inventory/inventory", "achievements.object")]
    public class FriendAchievementsTabView
        : AchievementsTabViewBase, IFriendAchievementsTabView
    {
        /// <summary>
        /// Avatar view for the local user, created in the constructor and owned by this view until
        /// OnDispose releases it.
        /// </summary>
        private readonly IUserAvatarView _userAvatarView;
        /// <summary>
        /// Avatar view for the friend, created and released the same way as the user's avatar.
        /// </summary>
        private readonly IUserAvatarView _friendAvatarView;

        /// <summary>
        /// The node fields below are resolved by id in InitializeComponents and hold null until it
        /// has run.
        /// </summary>
        private ControlNode _slots_achievments_icon_states;
        private ButtonNode _button_game_play;
        private ButtonNode _button_specialty;
        private ButtonNode _button_bingo_achievements;
        private ControlNode _achievements_subtitle;
        private ControlNode _achievement_icon;
        private ControlNode _achievement_text;
        private ControlNode _achievement_text_friend;
        private ControlNode _achievements_container_placeholder;
        private ControlNode _avatar_placeholder;
        private ControlNode _avatar_placeholder_friend;
        private ControlNode _name_friend;
        private ControlNode _name;
        private ButtonNode _button_slots_achievements;
        private TtfTextNode _name_friend_name;
        private SoundNode _button_game_play_mc_sfxButtonSound;
        private SoundNode _button_specialty_mc_sfxButtonSound;
        private SoundNode _button_bingo_achievements_mc_sfxButtonSound;
        private BitmapTextNode _achievement_text_text_amount;
        private BitmapTextNode _achievement_text_friend_text_amount;
        private SoundNode _mc_sfxButtonSound;

        public FriendAchievementsTabView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory userAvatarViewFactory)
            : base(rootNode, contentManager)
        {
            // The factory is used only inside this constructor; the two avatar views it creates
            // are kept in fields.
            var userAvatarViewFactory_ = userAvatarViewFactory;

            // Fills an inherited member with one action per category button, each sending "up" to
            // put that button back into its "up" state.
            InactivateAchievementActions = new Action[]
            {
                Button_bingo_achievements_Up,
                Button_slots_achievements_Up,
                Button_game_play_Up,
                Button_specialty_Up
            };

            // Maps each of the four categories to the action that sends "selected" to its button.
            // For example, AchievementCategory.Slots leads to _button_slots_achievements, which is
            // found under _slots_achievments_icon_states rather than under the root.
            ActivateAchievementActions = new Dictionary<AchievementCategory, Action>
            {
                { AchievementCategory.Bingo, Button_bingo_achievements_Selected },
                { AchievementCategory.Slots, Button_slots_achievements_Selected },
                { AchievementCategory.Gameplay, Button_game_play_Selected },
                { AchievementCategory.Specialty, Button_specialty_Selected }
            };
            // Each avatar is sized from its placeholder's bounding rectangle and added as that
            // placeholder's child, so both placeholders must already have been found by
            // InitializeComponents.
            _userAvatarView = userAvatarViewFactory_.Create(_avatar_placeholder.BoundingRect.Size());
            _avatar_placeholder.AddChild(_userAvatarView.Content);

            _friendAvatarView = userAvatarViewFactory_.Create(_avatar_placeholder_friend.BoundingRect.Size());
            _avatar_placeholder_friend.AddChild(_friendAvatarView.Content);

            // Sets the starting layout for the comparison: the single achievement icon is hidden,
            // both readiness texts switch to their "friends" state, and both name blocks are
            // shown.
            Achievement_icon_Hide();
            Achievement_text_Friends();
            Achievement_text_friend_Friends();
            Name_Show();
            Name_friend_Show();

            // The click handlers are inherited rather than declared here; each button is
            // subscribed to the handler for its own category.
            _button_bingo_achievements.Clicked += DoBingoClicked;
            _button_game_play.Clicked += DoGameplayClicked;
            _button_specialty.Clicked += DoSpecialtyClicked;
            _button_slots_achievements.Clicked += DoSlotsClicked;
        }

        /// <summary>
        /// The tab content is placed inside the achievements container placeholder node.
        /// </summary>
        public override ContainerNode TabPlaceholder => _achievements_container_placeholder;

        /// <summary>
        /// Takes the first BitmapTextNode found under the subtitle node and searches again on every
        /// read. It yields null when the subtitle holds no such node.
        /// </summary>
        protected override BitmapTextNode Title => _achievements_subtitle.FindByType<BitmapTextNode>().FirstOrDefault();

        /// <summary>
        /// Sets the view model of the local user's avatar and returns this instance, so a
        /// WithFriend call can follow in one chain.
        /// </summary>
        public IFriendAchievementsTabView WithUser(UserAvatarViewModel model)
        {
            _userAvatarView.ViewModel = model;

            return this;
        }

        /// <summary>
        /// Writes the friend's name into the TtfTextNode inside the name_friend block and hands the
        /// model to the friend avatar, then returns this instance for chaining.
        /// </summary>
        public IFriendAchievementsTabView WithFriend(string name, UserAvatarViewModel model)
        {
            _name_friend_name.SetText(name);

            _friendAvatarView.ViewModel = model;

            return this;
        }

        /// <summary>
        /// Formats the user's counts with the inherited FormatReadiness and writes the result into
        /// the text_amount node under achievement_text.
        /// </summary>
        public void SetUserReadiness(int collected, int total)
        {
            _achievement_text_text_amount.SetText(FormatReadiness(collected, total));
        }

        /// <summary>
        /// Same as SetUserReadiness, but the result goes to the text_amount node under
        /// achievement_text_friend.
        /// </summary>
        public void SetFriendReadiness(int collected, int total)
        {
            _achievement_text_friend_text_amount.SetText(FormatReadiness(collected, total));
        }
        
        /// <summary>
        /// Detaches each avatar's content from its placeholder using the Dispose remove mode, and
        /// only then disposes the avatar view objects themselves.
        /// </summary>
        protected override void OnDispose()
        {
            _avatar_placeholder.RemoveChild(_userAvatarView.Content, Monosyne.Components.ComponentRemoveMode.Dispose);
            _avatar_placeholder_friend.RemoveChild(_friendAvatarView.Content, Monosyne.Components.ComponentRemoveMode.Dispose);

            _userAvatarView.Dispose();
            _friendAvatarView.Dispose();
        }

        
        /// <summary>
        /// Each helper below sends one named event to a node's state machine. Its _Async twin sends
        /// the same event through the inherited SendEventAsync and returns the resulting Task.
        /// </summary>
        private void Slots_achievments_icon_states_Active() { _slots_achievments_icon_states.StateMachine.SendEvent("active"); }

        private Task Slots_achievments_icon_states_Active_Async() { return SendEventAsync(_slots_achievments_icon_states, "active"); }

        private void Slots_achievments_icon_states_Disabled() { _slots_achievments_icon_states.StateMachine.SendEvent("disabled"); }

        private Task Slots_achievments_icon_states_Disabled_Async() { return SendEventAsync(_slots_achievments_icon_states, "disabled"); }

        private void Button_slots_achievements_Up() { _button_slots_achievements.StateMachine.SendEvent("up"); }

        private Task Button_slots_achievements_Up_Async() { return SendEventAsync(_button_slots_achievements, "up"); }

        private void Button_slots_achievements_Selected() { _button_slots_achievements.StateMachine.SendEvent("selected"); }

        private Task Button_slots_achievements_Selected_Async() { return SendEventAsync(_button_slots_achievements, "selected"); }

        private void Button_game_play_Up() { _button_game_play.StateMachine.SendEvent("up"); }

        private Task Button_game_play_Up_Async() { return SendEventAsync(_button_game_play, "up"); }

        private void Button_game_play_Selected() { _button_game_play.StateMachine.SendEvent("selected"); }

        private Task Button_game_play_Selected_Async() { return SendEventAsync(_button_game_play, "selected"); }

        private void Button_specialty_Up() { _button_specialty.StateMachine.SendEvent("up"); }

        private Task Button_specialty_Up_Async() { return SendEventAsync(_button_specialty, "up"); }

        private void Button_specialty_Selected() { _button_specialty.StateMachine.SendEvent("selected"); }

        private Task Button_specialty_Selected_Async() { return SendEventAsync(_button_specialty, "selected"); }

        private void Button_bingo_achievements_Up() { _button_bingo_achievements.StateMachine.SendEvent("up"); }

        private Task Button_bingo_achievements_Up_Async() { return SendEventAsync(_button_bingo_achievements, "up"); }

        private void Button_bingo_achievements_Selected() { _button_bingo_achievements.StateMachine.SendEvent("selected"); }

        private Task Button_bingo_achievements_Selected_Async() { return SendEventAsync(_button_bingo_achievements, "selected"); }


        /// <summary>
        /// The subtitle node takes one event per category: bingo, slots, game play and specialty.
        /// </summary>
        private void Achievements_subtitle_TextBingo() { _achievements_subtitle.StateMachine.SendEvent("text_bingo"); }

        private Task Achievements_subtitle_TextBingo_Async() { return SendEventAsync(_achievements_subtitle, "text_bingo"); }

        private void Achievements_subtitle_TextSlots() { _achievements_subtitle.StateMachine.SendEvent("text_slots"); }

        private Task Achievements_subtitle_TextSlots_Async() { return SendEventAsync(_achievements_subtitle, "text_slots"); }

        private void Achievements_subtitle_TextGamePlay() { _achievements_subtitle.StateMachine.SendEvent("text_game_play"); }

        private Task Achievements_subtitle_TextGamePlay_Async() { return SendEventAsync(_achievements_subtitle, "text_game_play"); }

        private void Achievements_subtitle_TextSpecialty() { _achievements_subtitle.StateMachine.SendEvent("text_specialty"); }

        private Task Achievements_subtitle_TextSpecialty_Async() { return SendEventAsync(_achievements_subtitle, "text_specialty"); }


        /// <summary>
        /// Icon helpers switch the icon between show and hide; the constructor calls only the hide
        /// helper.
        /// </summary>
        private void Achievement_icon_Show() { _achievement_icon.StateMachine.SendEvent("show"); }

        private Task Achievement_icon_Show_Async() { return SendEventAsync(_achievement_icon, "show"); }

        private void Achievement_icon_Hide() { _achievement_icon.StateMachine.SendEvent("hide"); }

        private Task Achievement_icon_Hide_Async() { return SendEventAsync(_achievement_icon, "hide"); }


        /// <summary>
        /// The user's and the friend's readiness text nodes each have a "default" and a "friends"
        /// state, and this view puts both into "friends" at start.
        /// </summary>
        private void Achievement_text_Default() { _achievement_text.StateMachine.SendEvent("default"); }

        private Task Achievement_text_Default_Async() { return SendEventAsync(_achievement_text, "default"); }

        private void Achievement_text_Friends() { _achievement_text.StateMachine.SendEvent("friends"); }

        private Task Achievement_text_Friends_Async() { return SendEventAsync(_achievement_text, "friends"); }


        private void Achievement_text_friend_Default() { _achievement_text_friend.StateMachine.SendEvent("default"); }

        private Task Achievement_text_friend_Default_Async() { return SendEventAsync(_achievement_text_friend, "default"); }

        private void Achievement_text_friend_Friends() { _achievement_text_friend.StateMachine.SendEvent("friends"); }

        private Task Achievement_text_friend_Friends_Async() { return SendEventAsync(_achievement_text_friend, "friends"); }


        /// <summary>
        /// Name block helpers for the friend and then the user; the constructor shows both blocks.
        /// </summary>
        private void Name_friend_Hide() { _name_friend.StateMachine.SendEvent("hide"); }

        private Task Name_friend_Hide_Async() { return SendEventAsync(_name_friend, "hide"); }

        private void Name_friend_Show() { _name_friend.StateMachine.SendEvent("show"); }

        private Task Name_friend_Show_Async() { return SendEventAsync(_name_friend, "show"); }


        private void Name_Hide() { _name.StateMachine.SendEvent("hide"); }

        private Task Name_Hide_Async() { return SendEventAsync(_name, "hide"); }

        private void Name_Show() { _name.StateMachine.SendEvent("show"); }

        private Task Name_Show_Async() { return SendEventAsync(_name, "show"); }

        /// <summary>
        /// Looks up the nodes in dependency order. Root-level ids come first, then children
        /// searched inside an already found parent, such as button_slots_achievements inside
        /// slots_achievments_icon_states, and each button's mc_sfxButtonSound inside that button.
        /// Moving a nested lookup above its parent's lookup would search through a null field.
        /// </summary>
        protected override void InitializeComponents()
        {
            _slots_achievments_icon_states = _rootNode.FindById<ControlNode>("slots_achievments_icon_states");
            _button_game_play = _rootNode.FindById<ButtonNode>("button_game_play");
            _button_specialty = _rootNode.FindById<ButtonNode>("button_specialty");
            _button_bingo_achievements = _rootNode.FindById<ButtonNode>("button_bingo_achievements");
            _achievements_subtitle = _rootNode.FindById<ControlNode>("achievements_subtitle");
            _achievement_icon = _rootNode.FindById<ControlNode>("achievement_icon");
            _achievement_text = _rootNode.FindById<ControlNode>("achievement_text");
            _achievement_text_friend = _rootNode.FindById<ControlNode>("achievement_text_friend");
            _achievements_container_placeholder = _rootNode.FindById<ControlNode>("achievements_container_placeholder");
            _avatar_placeholder = _rootNode.FindById<ControlNode>("avatar_placeholder");
            _avatar_placeholder_friend = _rootNode.FindById<ControlNode>("avatar_placeholder_friend");
            _name_friend = _rootNode.FindById<ControlNode>("name_friend");
            _name = _rootNode.FindById<ControlNode>("name");
            _button_slots_achievements = _slots_achievments_icon_states.FindById<ButtonNode>("button_slots_achievements");
            // Both name blocks use the child id "name", and both readiness blocks use the child id
            // "text_amount", so each search is scoped to its parent to get the right node.
            _name_friend_name = _name_friend.FindById<TtfTextNode>("name");
            _button_game_play_mc_sfxButtonSound = _button_game_play.FindById<SoundNode>("mc_sfxButtonSound");
            _button_specialty_mc_sfxButtonSound = _button_specialty.FindById<SoundNode>("mc_sfxButtonSound");
            _button_bingo_achievements_mc_sfxButtonSound = _button_bingo_achievements.FindById<SoundNode>("mc_sfxButtonSound");
            _achievement_text_text_amount = _achievement_text.FindById<BitmapTextNode>("text_amount");
            _achievement_text_friend_text_amount = _achievement_text_friend.FindById<BitmapTextNode>("text_amount");
            _mc_sfxButtonSound = _button_slots_achievements.FindById<SoundNode>("mc_sfxButtonSound");
            // Base initialization runs last, after every field of this class has been set.
            base.InitializeComponents();
        }
    }
}
