/*
 * Popup whose single resume button both closes it and runs the stored blast action; the back
 * button is ignored.
 */
using System;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Teams.MainTeamScreen.Rules.View
{
    public class TeamRulesPopup : Popup<Unit>, ITeamRulesPopup
    {
        private Action _blastAction;

        public TeamRulesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("resume_btn"));

            // The lambda reads the field at click time, so an action set later through SetAction
            // is still used, and a null action is skipped.
            _rootNode.FindByIdAndVerify<AbstractButtonNode>("resume_btn").Clicked += () => _blastAction?.Invoke();
            
            IgnoreBackButton();
        }

        public void SetAction(Action onBlastClick)
        {
            _blastAction = onBlastClick;
        }
    }
}
