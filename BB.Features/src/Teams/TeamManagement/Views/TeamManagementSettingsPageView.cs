/*
 * Drives the team settings page: a public/private toggle and a minimum level picker that steps
 * through a fixed list of levels. The constructor looks up the page's nodes and wires their
 * clicks, and Setup must then run before any click, as it stores the level list the arrow handlers
 * index into. User changes update the visual states and then raise TeamTypeChanged or LevelChanged
 * with the new value.
 */
using BB.Assets;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.UI;
using BB.Utils;
using Monosyne.MVC;
using System;
using System.Linq;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal class TeamManagementSettingsPageView : UiControl, ITeamManagementSettingsPageView
    {
        private readonly IControlComponentHolder _teamTypeStates;
        private readonly AbstractButtonNode _teamTypeToggler;

        private readonly IControlComponentHolder _teamTypeTooltipStates;

        private readonly IControlComponentHolder _minLevelStates;
        private readonly IControlComponentHolder _minLevelStatusStates;


        private readonly AbstractTextRendererNode _minLevelText;
        private readonly AbstractButtonNode _increaseLevelButton;
        private readonly AbstractButtonNode _decreaseLevelButton;
        private readonly AbstractTextRendererNode _unlockLevelText;

        private bool _isPublic;

        private int _levelIndex;
        private int[] _levels;
        private long _userLevel;

        /// <summary>
        /// Both events start with no-op handlers, so raising them without subscribers works.
        /// </summary>
        public event Action<int> LevelChanged = level => { };

        public event Action<bool> TeamTypeChanged = isPublis => { };

        /// <summary>
        /// Each tooltip is shown by clicking its own button, and the toggle and the two level
        /// arrows are hooked to the handlers below.
        /// </summary>
        public TeamManagementSettingsPageView(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager)
        {
            var privacyTooltipNode = rootNode.FindByIdAndVerify<ContainerNode>("team_type_tooltip");
            var privacyTooltipComponent = new TooltipComponent(inputManager, privacyTooltipNode, (IControlComponentHolder)privacyTooltipNode);
            var privacyTooltipButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("team_type_tooltip_btn");
            privacyTooltipButton.Clicked += () => privacyTooltipComponent.Show();

            var levelTooltipNode = rootNode.FindByIdAndVerify<ContainerNode>("team_lvl_tooltip");
            var levelTooltipComponent = new TooltipComponent(inputManager, levelTooltipNode, (IControlComponentHolder)levelTooltipNode);
            var levelTooltipButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("team_lvl_tooltip_btn");
            levelTooltipButton.Clicked += () => levelTooltipComponent.Show();

            _unlockLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("min_lvl_tooltip_txt");

            _teamTypeTooltipStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("team_type_tooltip_content");
            _teamTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("team_type_anim");
            _teamTypeToggler = rootNode.FindByIdAndVerify<AbstractButtonNode>("team_type_btn");
            _teamTypeToggler.Clicked += OnTeamTypeToggleClicked;

            _minLevelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("min_lvl");
            _minLevelStatusStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("min_lvl_status");
            _minLevelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("min_lvl_txt");

            _increaseLevelButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("lvl_rt_btn");
            _decreaseLevelButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("lvl_lt_btn");

            _increaseLevelButton.Clicked += OnIncreaseLevelButtonClicked;
            _decreaseLevelButton.Clicked += OnDecreaseLevelButtonClicked;
        }

        /// <summary>
        /// A level not in levels falls back to the first entry, so levels must not be empty. For
        /// example, levels {0, 5, 10} and level 7 select 0, which shows the "any" state.
        /// unlockLevel is only displayed as text.
        /// </summary>
        public void Setup(bool isPublic, int level, int[] levels, long userLevel, int unlockLevel)
        {
            _levels = levels;
            _userLevel = userLevel;

            level = levels.Contains(level) ? level : _levels.First();

            SetTeamType(isPublic);
            SetMinLevel(level);

            _unlockLevelText.SetText(unlockLevel.ToString());
        }

        /// <summary>
        /// Clicks use the switch_on/switch_off states, while Setup sets active/inactive through
        /// SetTeamType; the tooltip follows the flag either way.
        /// </summary>
        private void OnTeamTypeToggleClicked()
        {
            _isPublic = !_isPublic;
            StateUtils.ToState(_teamTypeStates, _isPublic ? "switch_on" : "switch_off");

            SetTeamTypeTooltip(_isPublic);
            TeamTypeChanged.Invoke(_isPublic);
        }

        /// <summary>
        /// Relies on SetMinLevel having disabled this button at the last entry so the index stays
        /// in range; with levels {0, 5, 10} at index 1 it picks 10.
        /// </summary>
        private void OnIncreaseLevelButtonClicked()
        {
            int newLevel = _levels[_levelIndex + 1];
            SetMinLevel(newLevel);
            LevelChanged.Invoke(newLevel);
        }

        private void OnDecreaseLevelButtonClicked()
        {
            // Mirrors the increase handler, bounded at the first entry.
            int newLevel = _levels[_levelIndex - 1];
            SetMinLevel(newLevel);
            LevelChanged.Invoke(newLevel);
        }
        /// <summary>
        /// Level 0 means no minimum and shows "any" without a number.
        /// </summary>
        private void SetMinLevel(int level)
        {
            if (level == 0)
                StateUtils.ToState(_minLevelStates, "any");
            else
            {
                StateUtils.ToState(_minLevelStates, "lvl");
                NodeUtils.ChangeText(_minLevelText, level.ToString());
            }

            // The status compares against the user's level: with user level 7, a minimum of 5
            // shows enabled and 10 disabled.
            StateUtils.ToState(_minLevelStatusStates, level <= _userLevel ? "enabled" : "disabled");
            // Arrows are disabled at the ends of the list by value, which keeps the click handlers
            // inside the array.
            StateUtils.ToState(_decreaseLevelButton, level == _levels.First() ? "disabled" : "up");
            StateUtils.ToState(_increaseLevelButton, level == _levels.Last() ? "disabled" : "up");

            // Stored last so the arrow handlers step from the level just shown.
            _levelIndex = _levels.IndexOf(level);
        }

        private void SetTeamType(bool isPublic)
        {
            _isPublic = isPublic;
            StateUtils.ToState(_teamTypeStates, isPublic ? "active" : "inactive");

            SetTeamTypeTooltip(isPublic);
        }

        private void SetTeamTypeTooltip(bool isPublic)
        {
            StateUtils.ToState(_teamTypeTooltipStates, isPublic ? "public" : "private");
        }
    }
}
