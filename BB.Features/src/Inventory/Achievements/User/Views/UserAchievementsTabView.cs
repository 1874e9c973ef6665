/*
 * Wraps a Monosyne scene object for the user achievements tab: it finds the named child nodes,
 * drives their state machines with string events, and passes them to AchievementsTabViewBase
 * through overridden properties. The constructor links four category buttons (bingo, slots,
 * gameplay, specialty) to base-class click handlers. It also gives the base two sets of actions,
 * one that sets every category button to "up" and one that sets a single category's button to
 * "selected". SetReadiness writes one formatted progress string to both the default and friend
 * amount labels. InitializeComponents must resolve every field before the constructor body
 * subscribes to the buttons.
 */
namespace BB.Features.Inventory.Achievements.User.Views
{
    using Monosyne.Scene.V3;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using BB.Features.Inventory.Achievements.Views;
    using PackageAttributes;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using BB.MonosyneExt;
    using BB.Features.Inventory.Achievements.Models;
    using Monosyne.Scene.V3.Widgets;
    using System.Linq;

    [SceneResourceAttribute("builtin/features/inventory/inventory", "achievements.object")]
    public class UserAchievementsTabView:
        AchievementsTabViewBase,
        IUserAchievementsTabView
    {
        /// <summary>
        /// This is the main innerNode created from the Monosyne scene.
        /// It contains all other inner
        /// </summary>
        public UserAchievementsTabView(ContainerNode rootNode,
                                          IHierarchicContentManager contentManager): base(rootNode, contentManager)
        {
            // Every category button goes back to its "up" state, in the same order (bingo, slots,
            // gameplay, specialty) that the dictionary below lists its categories.
            this.InactivateAchievementActions = new System.Action[] {
                this.Button_bingo_achievements_Up,
                this.Button_slots_achievements_Up,
                this.Button_game_play_Up,
                this.Button_specialty_Up, };
            // Maps each category to the single action that puts its button into "selected". All
            // four enum values are keyed, so a lookup for a fifth category would find no entry.
            this.ActivateAchievementActions = new Dictionary<AchievementCategory, Action>() {
                { AchievementCategory.Bingo, this.Button_bingo_achievements_Selected },
                { AchievementCategory.Slots, this.Button_slots_achievements_Selected },
                { AchievementCategory.Gameplay, this.Button_game_play_Selected },
                { AchievementCategory.Specialty, this.Button_specialty_Selected }, };

            // These subscriptions need the button fields to be filled in by InitializeComponents
            // before this body runs. A button that is still null here throws
            // NullReferenceException.
            this._button_bingo_achievements.Clicked += this.DoBingoClicked;
            this._button_slots_achievements.Clicked += this.DoSlotsClicked;
            this._button_game_play.Clicked += this.DoGameplayClicked;
            this._button_specialty.Clicked += this.DoSpecialtyClicked;
        }

        /// <summary>
        /// The base class places the tab's content under this node, which is resolved from the
        /// "achievements_container_placeholder" id.
        /// </summary>
        public override ContainerNode TabPlaceholder => 
            this._achievements_container_placeholder;

        /// <summary>
        /// Returns the first BitmapTextNode found under the subtitle node, or null if there is
        /// none, so callers must handle a missing title.
        /// </summary>
        protected override BitmapTextNode Title =>
            this._achievements_subtitle.FindByType<BitmapTextNode>().FirstOrDefault();

        /// <summary>
        /// The same formatted string goes to both the default and the friend amount labels, so
        /// whichever label the scene shows displays the same count. For example, collected 3 and
        /// total 10 put the same FormatReadiness(3, 10) text in both.
        /// </summary>
        public void SetReadiness(int collected, int total)
        {
            var text = FormatReadiness(collected, total);
            this._achievement_text_text_amount.SetText(text);
            this._achievement_text_friend_text_amount.SetText(text);
        }

        /// <summary>
        /// Each private helper from here down sends one named event to one node's state machine.
        /// The string must match an event defined in the scene resource exactly, including its
        /// spelling.
        /// </summary>
        private void Slots_achievments_icon_states_Active ()
        {
            this._slots_achievments_icon_states.StateMachine.SendEvent("active");    
        }

        /// <summary>
        /// The _Async variants go through SendEventAsync instead of the state machine directly and
        /// return its Task, so a caller can await it before the next step.
        /// </summary>
        private Task Slots_achievments_icon_states_Active_Async ()
        {
            return this.SendEventAsync (this._slots_achievments_icon_states, "active");
        }

        private void Slots_achievments_icon_states_Disabled ()
        {
            this._slots_achievments_icon_states.StateMachine.SendEvent("disabled");    
        }

        private Task Slots_achievments_icon_states_Disabled_Async ()
        {
            return this.SendEventAsync (this._slots_achievments_icon_states, "disabled");
        }

        /// <summary>
        /// An "up" event puts a category button back in its unselected look, and a "selected" event
        /// marks it as the active category. The constructor uses these two through the action array
        /// and the dictionary.
        /// </summary>
        private void Button_slots_achievements_Up ()
        {
            this._button_slots_achievements.StateMachine.SendEvent("up");    
        }

        private Task Button_slots_achievements_Up_Async ()
        {
            return this.SendEventAsync (this._button_slots_achievements, "up");
        }

        private void Button_slots_achievements_Selected ()
        {
            this._button_slots_achievements.StateMachine.SendEvent("selected");    
        }

        private Task Button_slots_achievements_Selected_Async ()
        {
            return this.SendEventAsync (this._button_slots_achievements, "selected");
        }

        private void Button_game_play_Up ()
        {
            this._button_game_play.StateMachine.SendEvent("up");    
        }

        private Task Button_game_play_Up_Async ()
        {
            return this.SendEventAsync (this._button_game_play, "up");
        }

        private void Button_game_play_Selected ()
        {
            this._button_game_play.StateMachine.SendEvent("selected");    
        }

        private Task Button_game_play_Selected_Async ()
        {
            return this.SendEventAsync (this._button_game_play, "selected");
        }

        private void Button_specialty_Up ()
        {
            this._button_specialty.StateMachine.SendEvent("up");    
        }

        private Task Button_specialty_Up_Async ()
        {
            return this.SendEventAsync (this._button_specialty, "up");
        }

        private void Button_specialty_Selected ()
        {
            this._button_specialty.StateMachine.SendEvent("selected");    
        }

        private Task Button_specialty_Selected_Async ()
        {
            return this.SendEventAsync (this._button_specialty, "selected");
        }

        private void Button_bingo_achievements_Up ()
        {
            this._button_bingo_achievements.StateMachine.SendEvent("up");    
        }

        private Task Button_bingo_achievements_Up_Async ()
        {
            return this.SendEventAsync (this._button_bingo_achievements, "up");
        }

        private void Button_bingo_achievements_Selected ()
        {
            this._button_bingo_achievements.StateMachine.SendEvent("selected");    
        }

        private Task Button_bingo_achievements_Selected_Async ()
        {
            return this.SendEventAsync (this._button_bingo_achievements, "selected");
        }

        /// <summary>
        /// The subtitle node has one event per category, and each one switches the subtitle text to
        /// match the chosen category.
        /// </summary>
        private void Achievements_subtitle_TextBingo ()
        {
            this._achievements_subtitle.StateMachine.SendEvent("text_bingo");    
        }

        private Task Achievements_subtitle_TextBingo_Async ()
        {
            return this.SendEventAsync (this._achievements_subtitle, "text_bingo");
        }

        private void Achievements_subtitle_TextSlots ()
        {
            this._achievements_subtitle.StateMachine.SendEvent("text_slots");    
        }

        private Task Achievements_subtitle_TextSlots_Async ()
        {
            return this.SendEventAsync (this._achievements_subtitle, "text_slots");
        }

        private void Achievements_subtitle_TextGamePlay ()
        {
            this._achievements_subtitle.StateMachine.SendEvent("text_game_play");    
        }

        private Task Achievements_subtitle_TextGamePlay_Async ()
        {
            return this.SendEventAsync (this._achievements_subtitle, "text_game_play");
        }

        private void Achievements_subtitle_TextSpecialty ()
        {
            this._achievements_subtitle.StateMachine.SendEvent("text_specialty");    
        }

        private Task Achievements_subtitle_TextSpecialty_Async ()
        {
            return this.SendEventAsync (this._achievements_subtitle, "text_specialty");
        }

        private void Achievement_icon_Show ()
        {
            this._achievement_icon.StateMachine.SendEvent("show");    
        }

        private Task Achievement_icon_Show_Async ()
        {
            return this.SendEventAsync (this._achievement_icon, "show");
        }

        private void Achievement_icon_Hide ()
        {
            this._achievement_icon.StateMachine.SendEvent("hide");    
        }

        private Task Achievement_icon_Hide_Async ()
        {
            return this.SendEventAsync (this._achievement_icon, "hide");
        }

        private void Achievement_text_Default ()
        {
            this._achievement_text.StateMachine.SendEvent("default");    
        }

        private Task Achievement_text_Default_Async ()
        {
            return this.SendEventAsync (this._achievement_text, "default");
        }

        /// <summary>
        /// The "default" and "friends" events switch the achievement text between the user's own
        /// view and the friend's view. The friend text node has the same pair of events.
        /// </summary>
        private void Achievement_text_Friends ()
        {
            this._achievement_text.StateMachine.SendEvent("friends");    
        }

        private Task Achievement_text_Friends_Async ()
        {
            return this.SendEventAsync (this._achievement_text, "friends");
        }

        private void Achievement_text_friend_Default ()
        {
            this._achievement_text_friend.StateMachine.SendEvent("default");    
        }

        private Task Achievement_text_friend_Default_Async ()
        {
            return this.SendEventAsync (this._achievement_text_friend, "default");
        }

        private void Achievement_text_friend_Friends ()
        {
            this._achievement_text_friend.StateMachine.SendEvent("friends");    
        }

        private Task Achievement_text_friend_Friends_Async ()
        {
            return this.SendEventAsync (this._achievement_text_friend, "friends");
        }

        private void Name_friend_Hide ()
        {
            this._name_friend.StateMachine.SendEvent("hide");    
        }

        private Task Name_friend_Hide_Async ()
        {
            return this.SendEventAsync (this._name_friend, "hide");
        }

        private void Name_friend_Show ()
        {
            this._name_friend.StateMachine.SendEvent("show");    
        }

        private Task Name_friend_Show_Async ()
        {
            return this.SendEventAsync (this._name_friend, "show");
        }

        private void Name_Hide ()
        {
            this._name.StateMachine.SendEvent("hide");    
        }

        private Task Name_Hide_Async ()
        {
            return this.SendEventAsync (this._name, "hide");
        }

        private void Name_Show ()
        {
            this._name.StateMachine.SendEvent("show");    
        }

        private Task Name_Show_Async ()
        {
            return this.SendEventAsync (this._name, "show");
        }
        /// <summary>
        /// Each field is filled by InitializeComponents from a node id, and the field name spells
        /// out its path under the root. The ids must stay in step with the scene object named in
        /// the attribute.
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

        /// <summary>
        /// Parents are resolved before their children, because several lookups search inside a node
        /// fetched just above. For example, the slots button is searched for under
        /// _slots_achievments_icon_states, so that line must come first.
        /// </summary>
        protected override void InitializeComponents()
        {
            this._slots_achievments_icon_states = this._rootNode.FindById<ControlNode>("slots_achievments_icon_states");
            this._button_game_play = this._rootNode.FindById<ButtonNode>("button_game_play");
            this._button_specialty = this._rootNode.FindById<ButtonNode>("button_specialty");
            this._button_bingo_achievements = this._rootNode.FindById<ButtonNode>("button_bingo_achievements");
            this._achievements_subtitle = this._rootNode.FindById<ControlNode>("achievements_subtitle");
            this._achievement_icon = this._rootNode.FindById<ControlNode>("achievement_icon");
            this._achievement_text = this._rootNode.FindById<ControlNode>("achievement_text");
            this._achievement_text_friend = this._rootNode.FindById<ControlNode>("achievement_text_friend");
            this._achievements_container_placeholder = this._rootNode.FindById<ControlNode>("achievements_container_placeholder");
            this._avatar_placeholder = this._rootNode.FindById<ControlNode>("avatar_placeholder");
            this._avatar_placeholder_friend = this._rootNode.FindById<ControlNode>("avatar_placeholder_friend");
            this._name_friend = this._rootNode.FindById<ControlNode>("name_friend");
            this._name = this._rootNode.FindById<ControlNode>("name");
            // The slots button is nested inside the icon-states node and not directly under the
            // root, so it is looked up there.
            this._button_slots_achievements = this._slots_achievments_icon_states.FindById<ButtonNode>("button_slots_achievements");
            // The id "name" is used at the root for _name and again inside _name_friend. Searching
            // from _name_friend picks the friend's text node and not the root container.
            this._name_friend_name = this._name_friend.FindById<TtfTextNode>("name");
            // Each button holds its own child with the id "mc_sfxButtonSound". Searching from each
            // button keeps the four sound nodes apart.
            this._button_game_play_mc_sfxButtonSound = this._button_game_play.FindById<SoundNode>("mc_sfxButtonSound");
            this._button_specialty_mc_sfxButtonSound = this._button_specialty.FindById<SoundNode>("mc_sfxButtonSound");
            this._button_bingo_achievements_mc_sfxButtonSound = this._button_bingo_achievements.FindById<SoundNode>("mc_sfxButtonSound");
            // "text_amount" appears under both achievement text nodes. Scoping each search to its
            // parent gives SetReadiness two different labels to write to.
            this._achievement_text_text_amount = this._achievement_text.FindById<BitmapTextNode>("text_amount");
            this._achievement_text_friend_text_amount = this._achievement_text_friend.FindById<BitmapTextNode>("text_amount");
            this._mc_sfxButtonSound = this._button_slots_achievements.FindById<SoundNode>("mc_sfxButtonSound");
            
            // The base is initialized last, so anything it reads through TabPlaceholder or Title
            // already points at resolved nodes.
            base.InitializeComponents();
        }
    }
}
