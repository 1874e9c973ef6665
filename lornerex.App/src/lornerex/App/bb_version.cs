/*
 * Builds an app's release history by reflection. Initialize collects public static
 * bbVersionRelease fields from every assembly in bbApp.Assemblies, sorts them newest first, and
 * then files each public static bbVersionText field under the release whose date covers it.
 * Current is the newest release, or an unreleased debug placeholder when there is none. The static
 * helpers tag a version into a process exit code and read it back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace lornerex.App
{
	public class bbVersionRelease : bbVersionText
	{
		public List<bbVersionText> Texts => texts;

		public long Version
		{
			get => version;
			set => version = value;
		}

		private long version;
		public bool IsUnreleased { get; internal set; }

		private readonly List<bbVersionText> texts = new List<bbVersionText>();

		public bbVersionRelease(string locID, string dateYYYY_MM_DD, long version, string text) : base(locID, dateYYYY_MM_DD, text)
		{
			this.version = version;
		}

		public bbVersionRelease(string locID, DateTime date, long version, string text) : base(locID, date, text)
		{
			this.version = version;
		}

		public bbVersionRelease(string dateYYYY_MM_DD, long version) : base($"REL-{version}", dateYYYY_MM_DD, "")
		{
			this.version = version;
		}
	}

	public class bbVersion
	{
		public const string ExitCode_Param = "appversioninfo";
		/// <summary>
		/// Marks the upper 16 bits; the low 16 bits carry the version.
		/// </summary>
		public const int ExitCode_Mark = unchecked((int)0x56520000);

		// Packs a 16-bit version into a signed Int32 exit code.
		public static int ToExitCode(long version)
		{
			// long.MaxValue is the version Current gives when no release exists, and it is sent as
			// 0. Example: version 5 gives 0x56520005.
			if (version == long.MaxValue)
			{
				version = 0;
			}
			if (version < 0 || version > 0xFFFF)
			{
				throw new ArgumentOutOfRangeException(nameof(version), "Version number does not fit into exit code (0..65535).");
			}
			return ExitCode_Mark | (int)version;
		}

		// Parses an exit code back into a 16-bit version.
		// Returns false if the code is not tagged.
		public static bool TryParseExitCode(int exitCode, out long version)
		{
			version = 0;
			if ((exitCode & unchecked((int)0xFFFF0000)) != ExitCode_Mark)
			{
				return false;
			}
			// Keeps the low 16 bits, so 0x56520005 yields 5.
			version = (uint)exitCode & 0xFFFF;
			return true;
		}
		public bbVersionRelease Current
		{
			get
			{
				// Sorting uses bbVersionText.CompareTo, which orders by date descending, so index
				// 0 is the latest release.
				if (releases.Count > 0)
				{
					return releases[0];
				}

				return new bbVersionRelease("5a406ea6-1d2b-41bb-bb87-8665148a0eea", DateTime.UtcNow, long.MaxValue, "Current debug") { IsUnreleased = true };
			}
		}

		public List<bbVersionRelease> Releases => releases;

		private readonly List<bbVersionRelease> releases = new List<bbVersionRelease>();

		/// <summary>
		/// Picks the earliest release dated on or after the text's date. With v1 on day 1 and v2 on
		/// day 10, a day-5 text goes to v2, while a day-12 text creates an unreleased v3 dated now,
		/// which is added and the list re-sorted. An empty list yields version 0.
		/// </summary>
		private bbVersionRelease FindRelease(DateTime date)
		{
			bbVersionRelease best = null;
			long bestVersion = -1;
			for (int i = 0; i < releases.Count; i++)
			{
				var release = releases[i];
				if (release.Date >= date)
				{
					if (best == null || best.Date > release.Date)
					{
						best = release;
					}
				}
				if (release.Version > bestVersion)
				{
					bestVersion = release.Version;
				}
			}

			if (best == null)
			{
				best = new bbVersionRelease("77356027-c45e-44d6-8a66-8d4ed8e8c45c", DateTime.UtcNow, bestVersion + 1, "Current debug") { IsUnreleased = true };

				releases.Add(best);
				releases.Sort();
			}

			return best;
		}

		private void AddReleases(Type t)
		{
			// GetFields without flags returns public fields only, and the exact type check skips
			// subclasses.
			foreach (var field in t.GetFields())
			{
				if(field.FieldType == typeof(bbVersionRelease))
				{
					if(!field.IsStatic)
					{
						throw new Exception("bbVersion.AddReleases : bbVersionRelease field should be static : " + t.ToString() + "." + field.Name);
					}
					var objValue = field.GetValue(null) as bbVersionRelease;
					if(objValue == null)
					{
						throw new Exception("bbVersion.AddReleases : get bbVersionRelease field value failed !");
					}
					if (releases.IndexOf(objValue) == -1)
					{
						releases.Add(objValue);
					}
				}
			}
		}

		private void AddTexts(Type t)
		{
			foreach (var field in t.GetFields())
			{
				// Exact type match, so bbVersionRelease fields are not also counted as texts.
				if (field.FieldType == typeof(bbVersionText))
				{
					if (!field.IsStatic)
					{
						throw new Exception("bbVersion.AddTexts : bbVersionText field should be static : " + t.ToString() + "." + field.Name);
					}
					var objValue = field.GetValue(null) as bbVersionText;
					if (objValue == null)
					{
						throw new Exception("bbVersion.AddTexts : get bbVersionText field value failed !");
					}
					var release = FindRelease(objValue.Date);
					if (release.Texts.IndexOf(objValue) == -1)
					{
						release.Texts.Add(objValue);
					}
				}
			}
		}

		private void CheckAssemblyReleases(Assembly asm)
		{
			foreach(var type in asm.GetTypes())
			{
				AddReleases(type);
			}
		}
		private void CheckAssemblyTexts(Assembly asm)
		{
			foreach (var type in asm.GetTypes())
			{
				AddTexts(type);
			}
		}

		/// <summary>
		/// Releases must be gathered and sorted before texts are placed, because FindRelease
		/// searches that list; repeated calls add no duplicates of items already listed.
		/// </summary>
		public void Initialize()
		{
			var assemblies = bbApp.Assemblies.GetItems();

			foreach (var asm in assemblies)
			{
				CheckAssemblyReleases(asm);
			}

			releases.Sort();

			foreach (var asm in assemblies)
			{
				CheckAssemblyTexts(asm);
			}
		}
	}
}
