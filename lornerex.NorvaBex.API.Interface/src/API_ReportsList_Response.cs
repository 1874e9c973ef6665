/*
 * ReportOption has empty Key and Text but a null Description by default; the response's Infos list
 * starts empty.
 */
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public sealed class ReportOption
	{
		public string Key { get; set; } = "";
		public string Text { get; set; } = "";
		public string Description { get; set; }
	}

	public class API_ReportsList_Response : bbHttpAPIResponse
	{
		public List<ReportInfo> Infos { get; set; } = new List<ReportInfo>();
	}
}
