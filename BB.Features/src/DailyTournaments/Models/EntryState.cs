namespace BB.Features.DailyTournaments.Models
{
    public enum EntryState
    {
        /// <summary>
        /// Случай, когда игрок еще не достиг необходимого уровня для участия в турнире  
        /// </summary>
        LevelRestricted,

        /// <summary>
        /// Entry is allowed through elite standing, apart from plain Permitted.
        /// </summary>
        PermittedOnEliteStanding,

        Permitted,

        Expired,

        /// <summary>
        /// Случай, когда турнир закрылся до получения ответа от сервера о том, ходил ли игрок в этом туре
        /// или остались ли у него попытки
        /// </summary>
        ClosedWhileProcessing
    }
}
