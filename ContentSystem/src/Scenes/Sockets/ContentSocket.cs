using System;

namespace ContentSystem.Scenes.Sockets
{
	/// <summary>
	/// Content sockets: a view class marked with V3 names the content asset (package and path)
	/// that fills the socket with the given id.
	/// </summary>
	public static class ContentSocket
	{
		[AttributeUsage(AttributeTargets.Class)]
		public class V3 : Attribute
		{
			public string Id { get; set; }
			public string PropertyName { get; set; }
			public string ContentAssetPath { get; set; }
			public string PackageName { get; set; }
		}
	}
}
