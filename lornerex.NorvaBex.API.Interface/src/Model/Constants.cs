namespace lornerex.NorvaBex.API.Interface;

/// <summary>
/// Paths of a vehicle's stored parts below the vehicle, named after the parts' identities.
/// </summary>
public static class Constants
{
	public const string VEHICLE_DATA = "/VehicleData";
	public const string VEHICLE_EVALUATION = "/Evaluation";
	public const string VEHICLE_EVALUATION_OVERVIEW = "/Evaluation/Overview";
	public const string VEHICLE_EVALUATION_CONTEXT = "/EvaluationContext";
	public const string VEHICLE_EVALUATION_MESSAGE = "/EvaluationContext/Messages/";
}
