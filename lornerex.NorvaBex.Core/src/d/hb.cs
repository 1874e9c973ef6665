/*
 * Serves fixed strings through static accessors. Each one returns the entry at its own index in
 * esk, and only when that entry is null does it call esl with the same index and two more numbers.
 * The indexes run in order from 2318 to 2331.
 */
#nullable enable

namespace @d
{
	internal partial class hb
	{
		public static string 뎴덵()
		{
			return esk[2318] ?? esl(2318, 76077, 12);
		}

		/// <summary>
		/// Each call's second number is the previous call's second number plus its third: 76077 +
		/// 12 gives 76089 here.
		/// </summary>
		public static string 뎴돒()
		{
			return esk[2319] ?? esl(2319, 76089, 4);
		}

		public static string 뎴돔()
		{
			return esk[2320] ?? esl(2320, 76093, 36);
		}

		public static string 뎴돢()
		{
			return esk[2321] ?? esl(2321, 76129, 412);
		}

		public static string 뎴뎴()
		{
			return esk[2322] ?? esl(2322, 76541, 471);
		}

		public static string 뎴뎽()
		{
			return esk[2323] ?? esl(2323, 77012, 7);
		}

		public static string 뎴돬()
		{
			return esk[2324] ?? esl(2324, 77019, 36);
		}

		public static string 뎴델()
		{
			return esk[2325] ?? esl(2325, 77055, 478);
		}

		public static string 뎴뎳()
		{
			return esk[2326] ?? esl(2326, 77533, 462);
		}

		public static string 뎴덹()
		{
			return esk[2327] ?? esl(2327, 77995, 6);
		}

		public static string 뎴뎺()
		{
			return esk[2328] ?? esl(2328, 78001, 6);
		}

		public static string 뎴독()
		{
			return esk[2329] ?? esl(2329, 78007, 6);
		}

		public static string 뎴돤()
		{
			return esk[2330] ?? esl(2330, 78013, 2);
		}

		public static string 뎴뎔()
		{
			return esk[2331] ?? esl(2331, 78015, 2);
		}
	}
}
