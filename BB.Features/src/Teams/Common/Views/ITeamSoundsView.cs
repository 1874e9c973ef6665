using BB.Assets;
using BB.Features.Infra.Coordinators;

namespace BB.Features.Teams.Common.Views
{
	/// <summary>
	/// The teams screens' background sound, played under the music coordinator.
	/// </summary>
	internal interface ITeamSoundsView : IContentView, IMusicPlayback
	{
	}
}
