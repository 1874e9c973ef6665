/*
 * Names a report by ReportID with ReportParam entries and four string lists, all of which start
 * empty rather than null.
 */
using System;
using System.Collections.Generic;
using lornerex.App.Web;

namespace lornerex.NorvaBex.API.Interface
{
	public class API_ReportBuild_Request : bbHttpAPIRequest
	{
		public string Token { get; set; } = "";
		/// <summary>
		/// Each instance builds a fresh Guid string at construction, so RequestID has a value
		/// unless the sender overwrites it.
		/// </summary>
		public string RequestID { get; set; } = Guid.NewGuid().ToString();
		public string ReportID { get; set; } = "";
		public List<ReportParam> Params { get; set; } = new List<ReportParam>();

		/// <summary>Who the built report goes to, in the older form of the request.</summary>
		public List<string> Vehicles { get; set; } = new List<string>();
		public List<string> Drivers { get; set; } = new List<string>();
		public List<string> Recipients { get; set; } = new List<string>();
		public List<string> Templates { get; set; } = new List<string>();
	}
}
