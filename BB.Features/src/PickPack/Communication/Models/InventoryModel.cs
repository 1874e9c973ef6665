/*
 * Point balance of the pick-pack inventory, set at construction and writable afterwards.
 */
using BB.Features.PickPack.Communication.Dtos.GetData;

namespace BB.Features.PickPack.Communication.Models
{
	internal class InventoryModel
	{
		public InventoryModel(int points)
		{
			Points = points;
		}

		public int Points { get; set; }
	}
}
