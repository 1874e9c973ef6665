namespace lornerex.NorvaBex.API.Interface
{
	#region Calibration

	/// <summary>
	/// Byte-backed enums in this file hold values that are stored or packed. Renumbering an
	/// existing member changes the meaning of data already saved.
	/// </summary>
	public enum CalibrationPurpose : byte
	{
		ReservedValue = 0,
		Activation = 1,
		FirstInstallation = 2,
		Installation = 3,
		PeriodicInspection = 4,
		EntryOfVrnByCompany = 5,
		TimeAdjustmentWithoutCalibration = 6
	}

	#endregion

	#region Driver Activity

	public enum DriverActivitySlot : byte
	{
		Driver = 0,
		CoDriver = 1
	}

	public enum DriverActivityWorkMode : byte
	{
		SoloDriver = 0,
		Crew = 1
	}

	public enum DriverActivityCardState : byte
	{
		Inserted = 0,
		Manual = 1,
		Unknown = 2
	}

	public enum DriverActivityType : byte
	{
		UNK = 0,
		BRK = 1,
		AVA = 2,
		WRK = 3,
		DRI = 4,
		DRS = 5,
		WRS = 6,
		SBR = 7,
		SBR_O = 8,
		CDI = 9,
		CWI = 10,
		AVA_T = 11,
		WRK_T = 12,
		DRI_T = 13
	}

	#endregion

	#region Driver

	/// <summary>
	/// No member is 0, so a default-initialised value matches no named source.
	/// </summary>
	public enum DriverDataSourceType : byte
	{
		Card = 1,
		Vehicle = 2,
		Analog = 3,
		Software = 4,
		System = 5,
	}

	public enum DriverDataSourceGeneration : byte
	{
		None = 0,
		G1 = 1,
		G2 = 2,
	}

	public enum DriverEvaluationState : int
	{
		UpdateRequired = 0,
		UpdateInProgress = 1,
		UpdateFailed = 2,
		UpToDate = 3,
	}

	public enum DriverWorkPeriodType : byte
	{
		BeginCard = 0,
		EndCard = 1,
		BeginManually = 2,
		EndManually = 3,
		BeginByVU = 4,
		EndByVU = 5,
		BeginByGNSS = 6,
		EndByGNSS = 7,
	}

	#endregion

	#region Events/Faults

	/// <summary>
	/// Class values mark the high nibble of EventFaultType. For example, 0x10..0x1C are
	/// vehicle-unit security breaches and 0x30..0x3A are equipment faults.
	/// </summary>
	public enum EventFaultClass : byte
	{
		GeneralEvents = 0x00,
		VehicleUnitSecurityBreachAttempts = 0x10,
		MotionSensorSecurityBreachAttempts = 0x20,
		RecordingEquipmentFaults = 0x30,
		CardFaults = 0x40,
		ReservedForFutureUse = 0x50,
		ManufacturerSpecific = 0x80,
	}

	/// <summary>
	/// 0x08 and 0x80 are single markers, not ranges. Values in between have no named member.
	/// </summary>
	public enum EventFaultRecordPurpose : byte
	{
		OneOfTenNewest = 0x00,
		LongestEventIn10Days = 0x01,
		OneOfFiveLongest = 0x02,
		LastIn10Days = 0x03,
		MostSeriousIn10 = 0x04,
		OneOfFiveMostSerious = 0x05,
		FirstEventAfterCalibration = 0x06,
		ActiveEvent = 0x07,
		ReservedForFuture = 0x08,
		ManufacturerSpecific = 0x80,
	}

	public enum EventFaultType : byte
	{
		NoFurtherDetails_General = 0x00,
		InvalidCardInsertion = 0x01,
		CardConflict = 0x02,
		TimeOverlap = 0x03,
		DrivingWithoutValidCard = 0x04,
		CardInsertionWhileDriving = 0x05,
		LastCardSessionNotClosedCorrectly = 0x06,
		SpeedLimitExceeded = 0x07,
		PowerSupplyInterruption = 0x08,
		VehicleMotionDataError = 0x09,
		VehicleMotionConflict = 0x0A,
		TimeConflict = 0x0B,
		CommunicationErrorWithRemoteFacility = 0x0C,
		AbsenceOfPositionFromGNSS = 0x0D,
		CommunicationErrorWithExternalGNSS = 0x0E,
		GNSSAnomaly = 0x0F,
		NoFurtherDetails_VUSecurityBreach = 0x10,
		MotionSensorAuthenticationFailure = 0x11,
		TachographCardAuthenticationFailure = 0x12,
		UnauthorizedMotionSensorChange = 0x13,
		CardDataInputIntegrityError = 0x14,
		StoredUserDataIntegrityError = 0x15,
		DataTransferError = 0x16,
		UnauthorizedCaseOpening_VU = 0x17,
		HardwareDamage_VU = 0x18,
		GNSSTamperDetection = 0x19,
		ExternalGNSSAuthenticationFailure = 0x1A,
		ExternalGNSSCertificateExpired = 0x1B,
		MotionDataActivityInconsistency = 0x1C,
		NoFurtherDetails_MotionSensorBreach = 0x20,
		AuthenticationFailure = 0x21,
		StoredDataIntegrityError = 0x22,
		InternalDataTransferError = 0x23,
		UnauthorizedCaseOpening_MotionSensor = 0x24,
		HardwareDamage_MotionSensor = 0x25,
		NoFurtherDetails_RecordingEquipment = 0x30,
		InternalFaultOfVehicleUnit = 0x31,
		PrinterFault = 0x32,
		DisplayFault = 0x33,
		DownloadingFault = 0x34,
		SensorFault = 0x35,
		InternalGNSSReceiverFault = 0x36,
		ExternalGNSSFacilityFault = 0x37,
		RemoteCommunicationFacilityFault = 0x38,
		ITSInterfaceFault = 0x39,
		InternalSensorFault = 0x3A,
		NoFurtherDetails_Card = 0x40,
		ReservedForFutureUse = 0xFF
	}

	#endregion

	#region Driver Document

	public enum DriverDocumentType : int
	{
		SickLeave = 0,
		ProperVacation = 1,
		TimeOfOrTakingRest = 2,
		OutOfRegulation561AETR = 3,
		OtherWorkThanDriving = 4,
		OnCallForWork = 5,
		NotEmployed = 6
	}

	#endregion

	#region File

	public static class FileLimits
	{
		/// <summary>
		/// 32 * 1024 * 1024 = 33,554,432 bytes, which is 32 MiB.
		/// </summary>
		public const long MaxFileBytes = 32L * 1024L * 1024L;
	}

	public enum FileSaveResult
	{
		Accepted,
		ServerBusy,
		FileTooLarge
	}

	#endregion

	#region GNSS

	/// <summary>
	/// Starts at 0x50, so these codes do not overlap the EventFaultType values below 0x50.
	/// </summary>
	public enum GNSSFaultType : byte
	{
		NoFurtherDetails = 0x50,
		InternalGNSSReceiverFault = 0x51,
		ExternalGNSSReceiverFault = 0x52,
		ExternalGNSSCommunicationFault = 0x53,
		GNSSPositionDataNotAvailable = 0x54,
		UnauthorizedGNSSManipulationDetected = 0x55,
		GNSSCertificateExpired = 0x56,
		ReservedForFuture = 0x57,
	}

	/// <summary>
	/// Border is 12 here and in NationAndRegionSource. Keep the two enums aligned if either one
	/// changes.
	/// </summary>
	public enum GNSSSource
	{
		Driving = 0,
		VUBegin = 1,
		VUEnd = 2,
		CardBegin = 3,
		CardEnd = 4,
		ManualBegin = 5,
		ManualEnd = 6,
		GNSSBegin = 7,
		GNSSEnd = 8,
		Load = 9,
		Unload = 10,
		UnloadLoad = 11,
		Border = 12,
	}

	#endregion

	#region Holidays

	public enum HolidayOverrideKind : int
	{
		Add = 0,
		Exclude = 1,
		AddWeekly = 2,
		ExcludeWeekly = 3,
	}

	#endregion

	#region Load Operations

	public enum LoadType : byte
	{
		Undefined = 0,
		Goods = 1,
		Passengers = 2,
		RFU = 3
	}

	public enum LoadUnloadOperation : byte
	{
		Unknown = 0,
		Load = 1,
		Unload = 2,
		UnloadLoad = 3
	}

	#endregion

	#region Nations/Regions

	/// <summary>
	/// Unlisted values between 57 and 252 still fit the byte and simply have no named member.
	/// </summary>
	public enum Nation : byte
	{
		Undefined = 0,
		Austria = 1,
		Albania = 2,
		Andorra = 3,
		Armenia = 4,
		Azerbaijan = 5,
		Belgium = 6,
		Bulgaria = 7,
		BosniaAndHerzegovina = 8,
		Belarus = 9,
		Switzerland = 10,
		Cyprus = 11,
		CzechRepublic = 12,
		Germany = 13,
		Denmark = 14,
		Spain = 15,
		Estonia = 16,
		France = 17,
		Finland = 18,
		Liechtenstein = 19,
		FaroeIslands = 20,
		UnitedKingdom = 21,
		Georgia = 22,
		Greece = 23,
		Hungary = 24,
		Croatia = 25,
		Italy = 26,
		Ireland = 27,
		Iceland = 28,
		Kazakhstan = 29,
		Luxembourg = 30,
		Lithuania = 31,
		Latvia = 32,
		Malta = 33,
		Monaco = 34,
		Moldova = 35,
		NorthMacedonia = 36,
		Norway = 37,
		Netherlands = 38,
		Portugal = 39,
		Poland = 40,
		Romania = 41,
		SanMarino = 42,
		Russia = 43,
		Sweden = 44,
		Slovakia = 45,
		Slovenia = 46,
		Turkmenistan = 47,
		Turkey = 48,
		Ukraine = 49,
		Vatican = 50,
		Yugoslavia = 51,
		Montenegro = 52,
		Serbia = 53,
		Uzbekistan = 54,
		Tajikistan = 55,
		Kyrgyzstan = 56,
		SpecialFD = 253,
		SpecialFE = 254,
		SpecialFF = 255,
	}

	public enum NationAndRegionSource
	{
		Unknown,
		VUBegin,
		VUEnd,
		CardBegin,
		CardEnd,
		ManualBegin,
		ManualEnd,
		GNSSBegin,
		GNSSEnd,
		/// <summary>
		/// The explicit 12 skips 9..11 so that Border matches GNSSSource.Border. The earlier
		/// members count up implicitly from 0.
		/// </summary>
		Border = 12
	}

	public enum Region : byte
	{
		Undefined = 0,
		Andalusia = 1,
		Aragon = 2,
		Asturias = 3,
		Cantabria = 4,
		Catalonia = 5,
		CastileAndLeon = 6,
		CastileLaMancha = 7,
		Valencia = 8,
		Extremadura = 9,
		Galicia = 10,
		BalearicIslands = 11,
		CanaryIslands = 12,
		LaRioja = 13,
		Madrid = 14,
		Murcia = 15,
		Navarre = 16,
		BasqueCountry = 17,
		/// <summary>
		/// Undefined (0) and Unknown (255) are separate values. Code that tests for "no region"
		/// must check both.
		/// </summary>
		Unknown = 255
	}

	#endregion

	#region Message Analysis

	public enum MessageClass : byte
	{
		None = 0x00,
		DailyDrivingTime = 0x01,
		WeeklyDrivingTime = 0x02,
		BiWeeklyDrivingTime = 0x03,
		SafetyBreaks = 0x04,
		WorkBreaks = 0x05,
		DailyRest = 0x06,
		WeeklyRest = 0x07,
		BiWeeklyRest = 0x08,
		ShiftLength = 0x09,
		NightShiftLength = 0x0A,
		WeeklyWorkTime = 0x0B,
		WeeklyNightWorkTime = 0x0C,
		ThreeWeekRest = 0x0D,
		ActivityDocumentation = 0x0E,
		TachographRecords = 0x0F
	}

	public enum MessageType
	{
		Error,
		Warning,
		Information
	}

	/// <summary>
	/// Values rise with severity, so severities can be compared numerically.
	/// </summary>
	public enum MessageSeverity : byte
	{
		None = 0,
		Minor = 1,
		Serious = 2,
		VerySevere = 3,
		MostSevere =4,
	}

	public enum MessageState : byte
	{
		Active = 0,
		InProgress = 1,
		Solved = 2,
	}

	#endregion

	#region Regulations

	/// <summary>
	/// There is no 0 member, so default(RegulationScope) is not a named scope. The same holds for
	/// ReportFileType.
	/// </summary>
	public enum RegulationScope
	{
		EU = 1,
		OUT = 2
	}

	public enum RegulationGroup
	{
		Unk,
		Work,
		WorkTime,
	}

	#endregion

	#region Report

	public enum ReportFileType
	{
		PDF = 1,

		ZIP = 2
	}

	#endregion
}
