using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

internal partial class VehicleMessagesPage
{
	/// <summary>
	/// The messages button (shown on the messages tab): the vehicle's messages shown there that are
	/// not acknowledged yet are set acknowledged (the state the table marks), then the vehicle is
	/// loaded again.
	/// </summary>
	private async void OnMessagesButtonClick(uiButton c)
	{
		var open = messages.Where(IsInFilter).Where(m => m.REF_Context?.State != MessageState.Acknowledged).Select(m => m.Identity).ToList();
		if (vehicle == null || open.Count == 0)
			return;
		await GetApi().VehicleMessageSetState(new API_VehicleMessageSetState_Request { Token = GetAccessToken(), VehicleIdentity = vehicle.Identity, MessageIdentities = open, State = MessageState.Acknowledged });
		LoadVehicle();
	}
}
