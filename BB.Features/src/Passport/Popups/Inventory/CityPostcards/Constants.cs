/*
 * Postcard page layout of 2 rows by 3 columns, which agrees with ItemsPerPage being 6.
 */
using System;

namespace BB.Features.Passport.Popups.Inventory.CityPostcards
{
	public static class Constants
	{
		public const Int32 Rows = 2;

		public const Int32 Columns = 3;

		public const Int32 ItemsPerPage = 6;
	}
}
