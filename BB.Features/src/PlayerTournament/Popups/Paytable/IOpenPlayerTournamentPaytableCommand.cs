using BB.Controllers;
using System.Threading.Tasks;

namespace BB.Features.PlayerTournament.Popups.Paytable
{
	/// <summary>
	/// Open the tournament paytable popup.
	/// </summary>
	public interface IOpenPlayerTournamentPaytableCommand
	{
		/// <summary>
		/// A null viewContext uses the default one.
		/// </summary>
		Task ExecuteAsync(ControllerBase controller, IViewContext viewContext = null);
	}
}
