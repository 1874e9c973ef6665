/*
 * Declares internal creation of an Item from an ItemDto and an isDock flag, wrapped in an
 * OperationResult.
 */
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using Core;

namespace BB.Features.FeaturedDocks
{
	internal interface IFeaturedDocksItemModelFactory
	{
		OperationResult<Item> Create(ItemDto itemDto, bool isDock);
	}
}
