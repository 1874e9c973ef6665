/*
 * Level label with a set-only UnlocksAt value.
 */
namespace BB.App.Map.Views.Labels
{
    public interface ILevelView : ILabelView
    {
        int UnlocksAt { set; }
    }
}
