/*
 * DontMerge is implicitly 0 and therefore the default value.
 */
namespace BB.App.Login.Views.Merge
{
    public enum MergePopupResult
    {
        DontMerge,
        Merge
    }
}
