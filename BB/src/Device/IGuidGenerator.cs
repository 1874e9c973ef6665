using System;

namespace BB.Device
{
	/// <summary>
	/// Generates random Guid's in c#
	/// </summary>
	public interface IGuidGenerator
	{
		/// <summary>
		/// Generate new GUID
		/// </summary>
		/// <returns>Generated GUID</returns>
		Guid GenerateGuid();
	}
}
