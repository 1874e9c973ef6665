using System;

namespace ContentSystem.Ioc.Attributes
{
	/// <summary>
	/// Names the content path a view class is made from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class ContentAttribute : Attribute
	{
		public string Path { get; set; }
	}
}
