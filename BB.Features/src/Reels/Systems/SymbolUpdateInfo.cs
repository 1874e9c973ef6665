/*
 * Holds a single drawable id in a public mutable field.
 */
namespace BB.Features.Reels.Systems
{
	public class SymbolUpdateInfo
	{
		public int DrawId;
	}
}
