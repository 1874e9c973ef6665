/*
 * Outcome of a profile save. ValidationErrors stays null on success and is never null on failure;
 * it is empty when no errors were given.
 */
using System.Collections.Generic;

namespace BB.Features.User.Models
{
	public class SetProfileDataResult
	{
		public readonly bool IsSuccessful;
		public readonly IDictionary<string, string[]> ValidationErrors;

		public SetProfileDataResult(bool isSuccessful, IDictionary<string, string[]> validationErrors = null)
		{
			IsSuccessful = isSuccessful;
			
			if (isSuccessful)
				return;
			
			ValidationErrors = validationErrors ?? new Dictionary<string, string[]>();
		}
	}
}
