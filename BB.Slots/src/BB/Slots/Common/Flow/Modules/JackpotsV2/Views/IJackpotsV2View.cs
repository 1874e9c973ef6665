/*
 * Jackpot view that either sets all values at once or animates from one data set to another, in
 * both cases for the active bet index.
 */
using BB.Assets;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Data;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Views
{
	public interface IJackpotsV2View : IContentView
	{
		void UpdateAll(JackpotsV2Data data, int activeBetIndex);
		Task AnimateJackpotsAsync(JackpotsV2Data from, JackpotsV2Data to, int activeBetIndex);
	}
}
