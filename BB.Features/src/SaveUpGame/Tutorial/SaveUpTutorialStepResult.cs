/*
 * Outcomes of a tutorial step; Cancel is 0, so a default or unset value reads as Cancel.
 */
namespace BB.Features.SaveUpGame.Tutorial;

public enum SaveUpTutorialStepResult
{
    Cancel = 0,
    Continue = 1,
    Skip = 2
}
