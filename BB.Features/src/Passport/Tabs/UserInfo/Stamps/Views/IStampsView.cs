/*
 * Stamps view with a settable MVC data model and a text built from a stamp count and a total
 * count. PageSelected passes an Int32.
 */
using System;
using BB.Assets;

namespace BB.Features.Passport.Tabs.UserInfo.Stamps.Views
{
	interface IStampsView : IContentView
	{
		event Action<Int32> PageSelected;

		Monosyne.MVC.IDataModel DataModel { get; set; }

		void SetStampsDescription(Int32 stamps, Int32 totalStamps);
	}
}
