/*
 * Cat component set to a stage by index, or returned as actions that raise it or move it to a
 * stage.
 */
using Monosyne.Actions;

namespace BB.Features.MetaChallenge.Common.Views
{
    internal interface IMetaChallengeCatComponent
    {
        AbstractAction Raise();
        void SetStage(int index);
        AbstractAction MoveToNextStage(int index);
    }
}
