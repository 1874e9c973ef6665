/*
 * Page grid for the daubers popup: 2 rows by 4 columns, which gives 8 cells.
 */
using System;

namespace BB.Features.Passport.Popups.Daubers
{
	public static class Constants
	{
		public const Int32 Rows = 2;

		public const Int32 Columns = 4;
	}
}
