/*
 * Gender selection popup view with female, male and other checkboxes, a set button and a close
 * button. Clicking a checkbox goes through SetGender. SetGender checks only the matching box,
 * enables the set button unless the gender is None, and raises GenderSelected. The set button
 * raises ConfirmationButtonClicked. The view only reports these events and does not decide what
 * confirmation does.
 */
using System;
using System.Collections.Generic;
using Monosyne.Content;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Assets;
using BB.Features.Assets.Common;
using BB.Features.User.Models;
using BB.Utils;

namespace BB.Features.EditProfile.Gender.Views
{
    internal class EditGenderPopup : Popup<GenderType>, IEditGenderPopup
    {
        /// <summary>
        /// Each gender value is mapped to its checkbox, so SetGender can keep exactly one box
        /// checked. GenderType.None has no box.
        /// </summary>
        private readonly Dictionary<GenderType, CheckBoxNode> _genderButtonMap;
        private readonly AbstractButtonNode _setButton;
        
        /// <summary>
        /// The events start with empty handlers, so they can be raised without null checks.
        /// </summary>
        public event Action Appeared = () => { };
        public event Action ConfirmationButtonClicked = () => { };
        public event Action<GenderType> GenderSelected = _ => { };

        public EditGenderPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, ICommonSounds commonSounds) : base(rootNode, contentManager)
        {
            // VerifyElementNotNull is applied to every node looked up by id.
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn").VerifyElementNotNull("close_btn"));

            _setButton = rootNode.FindById<AbstractButtonNode>("set_btn").VerifyElementNotNull("set_btn");
            _setButton.Clicked += () =>
            {
                ConfirmationButtonClicked();
            };
            
            CheckBoxNode femaleFlag = rootNode.FindById<CheckBoxNode>("user_gender_female").VerifyElementNotNull("user_gender_female");
            CheckBoxNode maleFlag = rootNode.FindById<CheckBoxNode>("user_gender_male").VerifyElementNotNull("user_gender_male");
            CheckBoxNode otherFlag = rootNode.FindById<CheckBoxNode>("user_gender_other").VerifyElementNotNull("user_gender_other");
            femaleFlag.Clicked += () => SetGender(GenderType.Female);
            maleFlag.Clicked += () => SetGender(GenderType.Male);
            otherFlag.Clicked += () => SetGender(GenderType.Other);
            _genderButtonMap = new Dictionary<GenderType, CheckBoxNode>
            {
                {GenderType.Male, maleFlag},
                {GenderType.Female, femaleFlag},
                {GenderType.Other, otherFlag}
            };
            // The checkbox sound is added to each box in addition to its SetGender handler.
            _genderButtonMap.Values.ForEach(x => x.Clicked += commonSounds.PlayCheckBoxSound);

            HandleEnterKey(_setButton);
        }

        public void SetGender(GenderType gender)
        {
            foreach (KeyValuePair<GenderType, CheckBoxNode> pair in _genderButtonMap)
            {
                // Every box is rewritten, not just the clicked one. For None this unchecks all
                // three.
                pair.Value.Checked = pair.Key == gender;
            }
            
            SetConfirmationButtonVisibility(gender != GenderType.None);
            GenderSelected(gender);
        }

        protected override void OnShowed()
        {
            // Appeared is raised before base.OnShowed runs.
            Appeared();
            base.OnShowed();
        }

        private void SetConfirmationButtonVisibility(bool visible)
        {
            // The button is switched between the "up" and "disabled" states.
            StateUtils.ToState(_setButton, visible ? "up" : "disabled");
        }
    }
}
