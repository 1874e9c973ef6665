/*
 * Declares an async equipment update from a dauber id and colour and an avatar frame id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Inventory
{
	public interface IUpdateEquipmentCommand
	{
		public Task ExecuteAsync(int dauberId, int dauberColor, int avatarFrameId, CancellationToken token);
	}
}
