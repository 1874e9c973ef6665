/*
 * Team rules popup: a Unit-result content view with a settable blast action.
 */
using BB.Assets;
using Monosyne;
using System;

namespace BB.Features.Teams.MainTeamScreen.Rules.View
{
    public interface ITeamRulesPopup : IContentViewWithResult<Unit>
    {
        void SetAction(Action onBlastClick);
    }
}
