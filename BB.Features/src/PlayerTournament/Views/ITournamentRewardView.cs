using BB.Assets;

namespace BB.Features.PlayerTournament.Views
{
    /// <summary>
    /// Tournament reward icon loaded from remote resources.
    /// </summary>
    public interface ITournamentRewardView : IContentView
    {
    }
}
