/*
 * Turns an EventFaultType value into display text through one extension method. Each named value
 * has its own static bbLoc, built once when the class is first used. ToLocalizedText picks that
 * bbLoc with a switch and calls GetText on it at call time, so no text is stored here. Values
 * without a named arm fall to a shared fallback, which chooses between an event bbLoc and an
 * unknown bbLoc and passes the raw code as a hex parameter. The fields hold no mutable state, and
 * no call order is needed.
 */
namespace ShellCore;

using lornerex.App.Localization;
using lornerex.NorvaBex.API.Interface;

/// <summary>
/// The class is static and internal, so it is reachable only inside this assembly as an extension
/// on EventFaultType. It holds no instance data, and every member is read-only.
/// </summary>
internal static class bbWelmerioAppEventFaultExtensions
{
	/// <summary>
	/// Each bbLoc is built from three a.nj values and a priority, and every entry in this class
	/// uses bbLocalizationPriority.Low. A field is tied to its EventFaultType member only by the
	/// matching arm in the switch below. Removing or renaming a field without updating that arm
	/// breaks the build rather than silently changing the mapping.
	/// </summary>
	static readonly bbLoc LocNone = new( a.nj.쮉쮁(), a.nj.쮉쯔(), bbLocalizationPriority.Low, a.nj.쯪쯒() );
	static readonly bbLoc LocRobinsonRequestSuccessful = new( a.nj.쯪쯚(), a.nj.쯪쮉(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRobinsonContainerFound = new( a.nj.쯪쮜(), a.nj.쯪쯛(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRequestsTimeout = new( a.nj.쯪찀(), a.nj.쯪쮹(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTruckModeReset = new( a.nj.쯪쮩(), a.nj.쯪쮢(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRequestInvalidType = new( a.nj.쯪쯣(), a.nj.쯪쯦(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRequestPortRebased = new( a.nj.쯪쯬(), a.nj.쯪쮲(), bbLocalizationPriority.Low, a.nj.쯪쮝() );
	static readonly bbLoc LocRequestPortNotAllowed = new( a.nj.쯪쯶(), a.nj.쯪쮯(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRequestDestinationInvalid = new( a.nj.쯪쮮(), a.nj.쯪쯸(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocRequestSourceSameAsDestination = new( a.nj.쯪쮨(), a.nj.쯪쮫(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocContainerIdNotFound = new( a.nj.쯪쯼(), a.nj.쯪쯻(), bbLocalizationPriority.Low, a.nj.쯪쯑() );
	static readonly bbLoc LocInvalidRequestId = new( a.nj.쯪쯰(), a.nj.쯪쮺(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocInvalidContainerType = new( a.nj.쯪쯏(), a.nj.쯪쮗(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocInvalidSource = new( a.nj.쯪쯞(), a.nj.쯪쮄(), bbLocalizationPriority.Low, a.nj.쯪쯫() );
	static readonly bbLoc LocRequestNotFound = new( a.nj.쯪쮣(), a.nj.쯪쯎(), bbLocalizationPriority.Low, a.nj.쯪쮻() );
	static readonly bbLoc LocInvalidDestination = new( a.nj.쯪쯀(), a.nj.쯪쮅(), bbLocalizationPriority.Low, a.nj.쯪쯫() );
	static readonly bbLoc LocContainerTypeNotFound = new( a.nj.쯪쯟(), a.nj.쯪쯕(), bbLocalizationPriority.Low, a.nj.쯪쯨() );
	static readonly bbLoc LocCalculatedDestinationInvalidOrUnreachable = new( a.nj.쯪쮍(), a.nj.쯪쮰(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocDestinationMotrhRoutingRejected = new( a.nj.쯪쯅(), a.nj.쯪쮑(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocDestinationMotrhRouteNotSaved = new( a.nj.쯪쮡(), a.nj.쯪쮓(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocInvalidReduceContainerDstPointId = new( a.nj.쯪쯵(), a.nj.쯪쮳(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocDestinationForLoadMarkedAsFull = new( a.nj.쯪쮈(), a.nj.쯪쯽(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocHoistCoordinateInvalid = new( a.nj.쯪쯾(), a.nj.쯪쮤(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTargetElevationForGrabInvalid = new( a.nj.쯪쮽(), a.nj.쯪쯥(), bbLocalizationPriority.Low, a.nj.쯪쯨() );
	static readonly bbLoc LocCanceledByTarca = new( a.nj.쯪쯤(), a.nj.쯪쯌(), bbLocalizationPriority.Low, a.nj.쯪쯨() );
	static readonly bbLoc LocTargetRfidCheckFailed = new( a.nj.쯪쯍(), a.nj.쯪쮊(), bbLocalizationPriority.Low, a.nj.쯪쯉() );
	static readonly bbLoc LocTargetPc01CheckFailed = new( a.nj.쯪쮃(), a.nj.쯪쮘(), bbLocalizationPriority.Low, a.nj.쯪쮼() );
	static readonly bbLoc LocTruckServerCommunicationNotSuccessfull = new( a.nj.쯪쯯(), a.nj.쯪쮚(), bbLocalizationPriority.Low, a.nj.쯪쮎() );
	static readonly bbLoc LocMotrhConnectionLost = new( a.nj.쯪쯿(), a.nj.쯪쯧(), bbLocalizationPriority.Low, a.nj.쯪쮖() );
	static readonly bbLoc LocTargetWelmerioScanCheckFailed = new( a.nj.쯪쮪(), a.nj.쯪쮆(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTargetWelmerioPointCheckFailed = new( a.nj.쯪쮏(), a.nj.쯪쯖(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTargetWelmerioRfidIdMismatch = new( a.nj.쯪쯈(), a.nj.쯪쮠(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTargetWelmerioTypeMismatch = new( a.nj.쯪쯲(), a.nj.쯪쯹(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocTargetWelmerioWeightCheckFailed = new( a.nj.쯪쮧(), a.nj.쯪쮋(), bbLocalizationPriority.Low, a.nj.쯪쯪() );

	/// <summary>
	/// Like its neighbours, this entry is reached by exactly one switch arm. A new fault code needs
	/// both a field here and an arm in ToLocalizedText; without the arm, the code is shown through
	/// the generic fallback with its hex number.
	/// </summary>
	static readonly bbLoc LocTargetWelmerioDimensionCheckFailed = new( a.nj.쯪쯩(), a.nj.쯪쮐(), bbLocalizationPriority.Low, a.nj.쯪쯪() );

	static readonly bbLoc LocManualRepeatedly = new( a.nj.쯪쯗(), a.nj.쯪쯋(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocManualGrabFromDestination = new( a.nj.쯪쮭(), a.nj.쯪쮱(), bbLocalizationPriority.Low, a.nj.쯪쯨() );
	static readonly bbLoc LocManualWeightCheckFailed = new( a.nj.쯪쮕(), a.nj.쯪쯭(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocManualDimensionCheckFailed = new( a.nj.쯪쯃(), a.nj.쯪쯝(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocManualUnloadDestFull = new( a.nj.쯪쮟(), a.nj.쯪쯡(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocManualNotAllowedRoute = new( a.nj.쯪쯴(), a.nj.쯪쮞(), bbLocalizationPriority.Low, a.nj.쯪쯪() );
	static readonly bbLoc LocCarouselMoveRggRweNotAllowed = new( a.nj.쯪쮴(), a.nj.쯪쯁(), bbLocalizationPriority.Low, a.nj.쯪쯷() );
	static readonly bbLoc LocPowerTrackNotReachedPosition = new( a.nj.쯪쯜(), a.nj.쯪쯂(), bbLocalizationPriority.Low, a.nj.쯪쯺() );
	static readonly bbLoc LocMotrhOperationFailed = new( a.nj.쯪쮵(), a.nj.쯪쮸(), bbLocalizationPriority.Low, a.nj.쯪쮾() );
	static readonly bbLoc LocProxyStationTimeout = new( a.nj.쯪쮔(), a.nj.쯪쯆(), bbLocalizationPriority.Low, a.nj.쯪쯇() );

	/// <summary>
	/// These two entries end the named arms of the switch. Any EventFaultType value not listed
	/// there reaches the fallback instead.
	/// </summary>
	static readonly bbLoc LocManualUnknownFromSelection = new( a.nj.쯪쯢(), a.nj.쯪쯐(), bbLocalizationPriority.Low, a.nj.쯪쮂() );
	static readonly bbLoc LocManualMessage = new( a.nj.쯪쮙(), a.nj.쯪쯱(), bbLocalizationPriority.Low, a.nj.쯪쯪() );

	/// <summary>
	/// LocEvent and LocUnknown have no arm of their own and serve only the fallback. There,
	/// c.IsEvent() picks one of them, and a single text parameter carries the code.
	/// </summary>
	static readonly bbLoc LocEvent = new( a.nj.쯪쮛(), a.nj.쯪쮬(), bbLocalizationPriority.Low, a.nj.쯪쯊() );
	/// <summary>
	/// Used for every value that has no named arm and for which IsEvent returns false. This
	/// includes numbers cast to EventFaultType that match no declared member.
	/// </summary>
	static readonly bbLoc LocUnknown = new( a.nj.쯪쮷(), a.nj.쯪쮌(), bbLocalizationPriority.Low, a.nj.쯪쯓() );

	/// <summary>
	/// Calls GetText on every call rather than keeping a result, so the returned text is whatever
	/// GetText resolves at that moment. Each listed enum name maps one to one to its own field. The
	/// switch itself never throws for an unlisted value, because the discard arm catches it.
	/// </summary>
	public static string ToLocalizedText( this EventFaultType c )
	{
		// The named arms do not overlap, so their order does not matter. The discard arm must stay
		// last, since any arm after it could never match and the compiler rejects it. In the
		// fallback, (byte)c keeps only the low eight bits, and X2 formats them as two upper-case
		// hex digits padded with zero: a code of 5 becomes "05" and 200 becomes "C8". The two
		// fallback paths differ only in which bbLoc they use. Both pass null as the first GetText
		// argument and the same one-item parameter list built with bbLocParam.Text.
		return c switch
		{
			EventFaultType.None => LocNone.GetText(),
			EventFaultType.RobinsonRequestSuccessful => LocRobinsonRequestSuccessful.GetText(),
			EventFaultType.RobinsonContainerFound => LocRobinsonContainerFound.GetText(),
			EventFaultType.RequestsTimeout => LocRequestsTimeout.GetText(),
			EventFaultType.TruckModeReset => LocTruckModeReset.GetText(),
			EventFaultType.RequestInvalidType => LocRequestInvalidType.GetText(),
			EventFaultType.RequestPortRebased => LocRequestPortRebased.GetText(),
			EventFaultType.RequestPortNotAllowed => LocRequestPortNotAllowed.GetText(),
			EventFaultType.RequestDestinationInvalid => LocRequestDestinationInvalid.GetText(),
			EventFaultType.RequestSourceSameAsDestination => LocRequestSourceSameAsDestination.GetText(),
			EventFaultType.ContainerIdNotFound => LocContainerIdNotFound.GetText(),
			EventFaultType.InvalidRequestId => LocInvalidRequestId.GetText(),
			EventFaultType.InvalidContainerType => LocInvalidContainerType.GetText(),
			EventFaultType.InvalidSource => LocInvalidSource.GetText(),
			EventFaultType.InvalidDestination => LocInvalidDestination.GetText(),
			EventFaultType.RequestNotFound => LocRequestNotFound.GetText(),
			EventFaultType.ContainerTypeNotFound => LocContainerTypeNotFound.GetText(),
			EventFaultType.CalculatedDestinationInvalidOrUnreachable => LocCalculatedDestinationInvalidOrUnreachable.GetText(),
			EventFaultType.DestinationMotrhRoutingRejected => LocDestinationMotrhRoutingRejected.GetText(),
			EventFaultType.DestinationMotrhRouteNotSaved => LocDestinationMotrhRouteNotSaved.GetText(),
			EventFaultType.InvalidReduceContainerDstPointId => LocInvalidReduceContainerDstPointId.GetText(),
			EventFaultType.DestinationForLoadMarkedAsFull => LocDestinationForLoadMarkedAsFull.GetText(),
			EventFaultType.HoistCoordinateInvalid => LocHoistCoordinateInvalid.GetText(),
			EventFaultType.TargetElevationForGrabInvalid => LocTargetElevationForGrabInvalid.GetText(),
			EventFaultType.CanceledByTarca => LocCanceledByTarca.GetText(),
			EventFaultType.TargetRfidCheckFailed => LocTargetRfidCheckFailed.GetText(),
			EventFaultType.TargetPc01CheckFailed => LocTargetPc01CheckFailed.GetText(),
			EventFaultType.TruckServerCommunicationNotSuccessfull => LocTruckServerCommunicationNotSuccessfull.GetText(),
			EventFaultType.MotrhConnectionLost => LocMotrhConnectionLost.GetText(),
			EventFaultType.TargetWelmerioScanCheckFailed => LocTargetWelmerioScanCheckFailed.GetText(),
			EventFaultType.TargetWelmerioPointCheckFailed => LocTargetWelmerioPointCheckFailed.GetText(),
			EventFaultType.TargetWelmerioRfidIdMismatch => LocTargetWelmerioRfidIdMismatch.GetText(),
			EventFaultType.TargetWelmerioTypeMismatch => LocTargetWelmerioTypeMismatch.GetText(),
			EventFaultType.TargetWelmerioWeightCheckFailed => LocTargetWelmerioWeightCheckFailed.GetText(),
			EventFaultType.TargetWelmerioDimensionCheckFailed => LocTargetWelmerioDimensionCheckFailed.GetText(),
			EventFaultType.ManualRepeatedly => LocManualRepeatedly.GetText(),
			EventFaultType.ManualGrabFromDestination => LocManualGrabFromDestination.GetText(),
			EventFaultType.ManualWeightCheckFailed => LocManualWeightCheckFailed.GetText(),
			EventFaultType.ManualDimensionCheckFailed => LocManualDimensionCheckFailed.GetText(),
			EventFaultType.ManualUnloadDestFull => LocManualUnloadDestFull.GetText(),
			EventFaultType.ManualNotAllowedRoute => LocManualNotAllowedRoute.GetText(),
			EventFaultType.CarouselMoveRggRweNotAllowed => LocCarouselMoveRggRweNotAllowed.GetText(),
			EventFaultType.PowerTrackNotReachedPosition => LocPowerTrackNotReachedPosition.GetText(),
			EventFaultType.MotrhOperationFailed => LocMotrhOperationFailed.GetText(),
			EventFaultType.ProxyStationTimeout => LocProxyStationTimeout.GetText(),
			EventFaultType.ManualUnknownFromSelection => LocManualUnknownFromSelection.GetText(),
			EventFaultType.ManualMessage => LocManualMessage.GetText(),
			_ => ( c.IsEvent() ? LocEvent : LocUnknown ).GetText( null, [ bbLocParam.Text( $"{(byte)c:X2}" ) ] ),
		};
	}
}
