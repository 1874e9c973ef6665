/*
 * Collects download failures for one tile. The tile counts as downloaded only while no error has
 * been recorded.
 */
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using System.Collections.Generic;

namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	public class DownloadingTileContext
	{
		public readonly string Id;
		private readonly List<string> _errors = new List<string>();

		public DownloadingTileContext(string id)
		{
			Id = id;
		}

		public bool DownloadedSuccessfully => _errors.IsNullOrEmpty();

		public void AddFailedBundle(string failedBundle)
		{
			_errors.Add($"Failed bundle: {failedBundle}");
		}

		public void AddError(string description)
		{
			_errors.Add(description);
		}

		/// <summary>
		/// Joins errors with CRLF, one per line; with no errors the result is an empty string.
		/// </summary>
		public string GetErrorContext()
		{
			return string.Join("\r\n", _errors);
		}
	}
}
