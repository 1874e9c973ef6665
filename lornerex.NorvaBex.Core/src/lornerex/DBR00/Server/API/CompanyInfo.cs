/*
 * Holds a company's PIN together with lists of vehicle and file entries, each entry keyed by an
 * integer Index. FindVehicle walks Vehicles in order and returns the first entry whose Index
 * matches, or null if none does. Nothing stops duplicate indexes, so a later duplicate can never
 * be returned by it.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace lornerex.DBR00.Server.API
{
	public class CompanyVehicleInfo
	{
		private int index;
		private DateTime lastact;
		private int refresh = 0;
		private string value;

		public int Index { get => index; set => index = value; }
		public DateTime LastActivity { get => lastact; set => lastact = value; }
		public int Refresh { get => refresh; set => refresh = value; }
		/// <summary>
		/// The this. prefix picks the field, because inside a setter the bare name value is the
		/// incoming parameter.
		/// </summary>
		public string Value { get => value; set => this.value = value; }
	}

	public class CompanyFileInfo
	{
		private int    index;
		private string filename;

		public int    Index    { get => index;    set => index    = value; }
		public string FileName { get => filename; set => filename = value; }
	}

	public class CompanyInfo
	{
		private string pin;
		private readonly List<CompanyVehicleInfo> vehicles = new List<CompanyVehicleInfo>();
		private readonly List<CompanyFileInfo>    files    = new List<CompanyFileInfo>();

		public string PIN           { get => pin;           set => pin           = value; }
		public List<CompanyVehicleInfo> Vehicles { get => vehicles;  }
		public List<CompanyFileInfo>    Files    { get => files;     }

		public CompanyVehicleInfo FindVehicle(int index)
		{
			foreach ( CompanyVehicleInfo _ in Vehicles )
			{
				if ( _.Index == index )
					return _;
			}
			return null;
		}
	}
}
