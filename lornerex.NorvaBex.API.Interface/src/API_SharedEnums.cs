/*
 * Shared enumerations for tachograph data: calibration purposes, driver activities and work
 * periods, event and fault codes, documents, file saving, GNSS, holidays, load operations, nations
 * and regions, message analysis, regulations and report formats, plus the file size limit. Many
 * enums fix an underlying type, often byte, so their members must fit 0–255. Many list their
 * numbered standard values first and, after a marker comment, extra names used by callers,
 * numbered after or between the standard ones. A few names share one number, and a few enums have
 * no member for 0.
 */
namespace lornerex.NorvaBex.API.Interface
{
	#region Calibration

	/// <summary>
	/// Standard values run 0 to 6 with no gaps, and ReservedValue holds 0, the default of an unset
	/// field.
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
		CoDriver = 1,

		// values used by the callers
		Undefined = 2,
	}

	/// <summary>
	/// The caller names continue from 2 after Crew, so the values run 0–4 with no gap.
	/// </summary>
	public enum DriverActivityWorkMode : byte
	{
		SoloDriver = 0,
		Crew = 1,

		// values used by the callers
		Co_Driver = 2,
		MANUAL = 3,
		Single = 4,
	}

	public enum DriverActivityCardState : byte
	{
		Inserted = 0,
		Manual = 1,
		Unknown = 2,

		// values used by the callers
		ActivityInterrupted = 3,
		IN = 4,
		NotInserted = 5,
		OUT = 6,
		Present = 7,
	}

	/// <summary>
	/// Standard codes run 0–13 and caller names start at 14, which leaves 15, 17, 19, 21 and 41
	/// without a name. Where two names share a number, Enum.Parse accepts either, but ToString on
	/// that number may return either name, so code that stores or compares names instead of numbers
	/// can see a different spelling from the one written.
	/// </summary>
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
		DRI_T = 13,

		// values used by the callers; the callers' names for one activity share its number (the
		// writers write Driving, Work, Availability and Break), Rest stays apart from Break
		Availability = 14,
		Available = Availability,
		Break = 16,
		BreakRest = Break,
		Custody = 18,
		/// <summary>
		/// Drive refers to Driving before Driving is declared. C# allows such forward references
		/// inside an enum as long as they form no cycle, so Drive, Dynamic and Driving are all 20.
		/// </summary>
		Drive = Driving,
		Driving = 20,
		Dynamic = Driving,
		Ferry = 22,
		FerryTrane = 23,
		IllegalDynamic = 24,
		IllegalStandby = 25,
		IllegalWork = 26,
		MultipleTeam1st = 27,
		MultipleTeam2nd = 28,
		MultipleTeamDriver = 29,
		MultipleTeamRest = 30,
		OutOfScope = 31,
		OutOfScopeBreak = 32,
		OutOfScopeRest = 33,
		OutOfScopeWork = 34,
		Personal = 35,
		Rest = 36,
		Rest9h = 37,
		Rest9h3 = 38,
		Rest9hr = 39,
		Sick = 40,
		/// <summary>
		/// Standby is 14, the same number as Availability and Available, not a number of its own.
		/// </summary>
		Standby = Availability,
		Unavailable = 42,
		Undefined = 43,
		Undocumented = 44,
		Unknown = 45,
		Unsupported = 46,
		Vacation = 47,
		Work = 48,
		Working = Work,
	}

	#endregion

	#region Driver

	/// <summary>
	/// No member has the value 0, so default(DriverDataSourceType) or an unset field holds 0, which
	/// matches none of the names, and Enum.IsDefined returns false for it.
	/// </summary>
	public enum DriverDataSourceType : byte
	{
		Card = 1,
		Vehicle = 2,
		Analog = 3,
		Software = 4,
		System = 5,

		// values used by the callers
		Declaration = 6,
		External = 7,
		File = 8,
		Internal = 9,
		Merged = 10,
		PostProcessingEvaluate = 11,
		T_DDD = 12,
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

		// values used by the callers
		Complete = 4,
		Evaluated = 5,
		Evaluating = 6,
		None = 7,
		NotEvaluated = 8,
		Ok = 9,
		waiting = 10,
		FinishedData = 11,
	}

	/// <summary>
	/// Standard values come in Begin/End pairs with Begin even and End odd (BeginCard 0, EndCard 1
	/// … BeginByGNSS 6, EndByGNSS 7), so value &amp; 1 tells begin from end. That rule holds only
	/// for these eight, not for the caller names from 8 on.
	/// </summary>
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

		// values used by the callers
		Available = 8,
		Break = 9,
		Break_Or_Rest = 10,
		Driving = 11,
		Error = 12,
		Invalid = 13,
		Other = 14,
		Ready = 15,
		Rest = 16,
		Unknown = 17,
		Working = 18,
	}

	#endregion

	#region Events/Faults

	/// <summary>
	/// Classes are spaced 0x10 apart, and the standard EventFaultType codes from 0x00 to 0x40 sit
	/// in the band of their class, so for those codes type &amp; 0xF0 gives the class. For example,
	/// PrinterFault 0x32 &amp; 0xF0 = 0x30, which is RecordingEquipmentFaults. ManufacturerSpecific
	/// jumps to 0x80, which leaves 0x60 and 0x70 unnamed.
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
	/// ManufacturerSpecific is 0x80 (128) and the caller names continue directly at 129, so the
	/// values from 9 to 127 have no name.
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

		// values used by the callers
		FirstAfterCalibration = 129,
		FiveLongestLastYear = 130,
		FiveMostSeriousLastYear = 131,
		LastOfLastTenDays = 132,
		LongestLastTenDays = 133,
		MostSeriousLastTenDays = 134,
		Ongoing = 135,
		TenMostRecent = 136,
	}

	/// <summary>
	/// The standard codes are written in hexadecimal and the caller codes in decimal. The decimal
	/// codes fill only the numbers the hexadecimal ones leave free (29–31, 38–47, 59–63, 65–93), so
	/// no two names share a value. Note that 29 is 0x1D, so by number it falls inside the 0x10
	/// band. ReservedForFutureUse takes 0xFF, the largest byte value.
	/// </summary>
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
		ReservedForFutureUse = 0xFF,

		// values used by the callers
		CalculatedDestinationInvalidOrUnreachable = 29,
		CanceledByTarca = 30,
		CarouselMoveRggRweNotAllowed = 31,
		ContainerIdNotFound = 38,
		ContainerTypeNotFound = 39,
		DestinationForLoadMarkedAsFull = 40,
		DestinationMotrhRouteNotSaved = 41,
		DestinationMotrhRoutingRejected = 42,
		HoistCoordinateInvalid = 43,
		InvalidContainerType = 44,
		InvalidDestination = 45,
		InvalidReduceContainerDstPointId = 46,
		InvalidRequestId = 47,
		InvalidSource = 59,
		ManualDimensionCheckFailed = 60,
		ManualGrabFromDestination = 61,
		ManualMessage = 62,
		ManualNotAllowedRoute = 63,
		ManualRepeatedly = 65,
		ManualUnknownFromSelection = 66,
		ManualUnloadDestFull = 67,
		ManualWeightCheckFailed = 68,
		MotrhConnectionLost = 69,
		MotrhOperationFailed = 70,
		None = 71,
		PowerTrackNotReachedPosition = 72,
		ProxyStationTimeout = 73,
		RequestDestinationInvalid = 74,
		RequestInvalidType = 75,
		RequestNotFound = 76,
		RequestPortNotAllowed = 77,
		RequestPortRebased = 78,
		RequestSourceSameAsDestination = 79,
		RequestsTimeout = 80,
		RobinsonContainerFound = 81,
		RobinsonRequestSuccessful = 82,
		TargetElevationForGrabInvalid = 83,
		TargetPc01CheckFailed = 84,
		TargetRfidCheckFailed = 85,
		TargetWelmerioDimensionCheckFailed = 86,
		TargetWelmerioPointCheckFailed = 87,
		TargetWelmerioRfidIdMismatch = 88,
		TargetWelmerioScanCheckFailed = 89,
		TargetWelmerioTypeMismatch = 90,
		TargetWelmerioWeightCheckFailed = 91,
		TruckModeReset = 92,
		TruckServerCommunicationNotSuccessfull = 93,
	}

	#endregion

	#region Driver Document

	/// <summary>
	/// This enum is int-backed, and the caller names run straight on from 7 to 21 without gaps.
	/// </summary>
	public enum DriverDocumentType : int
	{
		SickLeave = 0,
		ProperVacation = 1,
		TimeOfOrTakingRest = 2,
		OutOfRegulation561AETR = 3,
		OtherWorkThanDriving = 4,
		OnCallForWork = 5,
		NotEmployed = 6,

		// values used by the callers
		Accompany = 7,
		DailyManualEntries = 8,
		Holiday = 9,
		HolidayRequested = 10,
		Other = 11,
		Sick = 12,
		Training = 13,
		AbsencePeriod = 14,
		CheckIn = 15,
		CheckOut = 16,
		DailyWorkReport = 17,
		DriverCertificate = 18,
		Evaluation = 19,
		WeeklyRestPeriod = 20,
		CompanyDetails = 21,
	}

	#endregion

	#region File

	public static class FileLimits
	{
		/// <summary>
		/// 32 × 1024 × 1024 = 33,554,432 bytes; the L suffixes make the product a long, which
		/// matches the constant's type.
		/// </summary>
		public const long MaxFileBytes = 32L * 1024L * 1024L;
	}

	/// <summary>
	/// The first three members take 0, 1 and 2 implicitly, so Busy = 3 continues without a gap and
	/// Accepted is the default value.
	/// </summary>
	public enum FileSaveResult
	{
		Accepted,
		ServerBusy,
		FileTooLarge,

		// values used by the callers
		Busy = 3,
		Duplicate = 4,
		Error = 5,
		Pending = 6,
		StorageFull = 7,
		Success = 8,
	}

	#endregion

	#region GNSS

	/// <summary>
	/// Values start at 0x50, so the default 0 of an unset field has no name here.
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
	/// Values are int and run 0–38 with no gaps.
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

		// values used by the callers
		CSV = 13,
		CSV_Other = 14,
		Card = 15,
		DAE = 16,
		Gen1_File_Activity = 17,
		Gen1_File_CalibrationLog = 18,
		Gen1_File_Card = 19,
		Gen1_File_DriverPrefs = 20,
		Gen1_File_Event = 21,
		Gen1_File_Fault = 22,
		Gen1_File_GNSS = 23,
		Gen1_File_Identification = 24,
		Gen1_File_Vehicle = 25,
		Gen2_DDD_Activity = 26,
		Gen2_DDD_GNSS = 27,
		Gen2_DDD_Identification = 28,
		I4gPkg = 29,
		Invalid = 30,
		Mobile = 31,
		OTA = 32,
		RestedCard = 33,
		RestedCardOdometer = 34,
		RestedCardVersionCorrection = 35,
		VDO = 36,
		VXR = 37,
		Vehicle = 38,
	}

	#endregion

	#region Holidays

	public enum HolidayOverrideKind : int
	{
		Add = 0,
		Exclude = 1,
		AddWeekly = 2,
		ExcludeWeekly = 3,

		// values used by the callers
		Remove = 4,
		RemoveWeekday = 5,
		Weekly = 6,
		RemoveWeekly = 7,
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
		UnloadLoad = 3,

		// values used by the callers
		LoadAndUnload = 4,
	}

	#endregion

	#region Nations/Regions

	/// <summary>
	/// Country codes run 1–56, and the three special codes sit at the top of the byte range,
	/// 253–255. Unknown is 57, right after the last country, not 255.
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

		// values used by the callers
		Unknown = 57,
	}

	/// <summary>
	/// Unknown through GNSSEnd take 0–8 implicitly and Border is set to 12, so VUBegin through
	/// GNSSEnd and Border carry the same numbers as in GNSSSource. The values 9–11, which
	/// GNSSSource gives to Load, Unload and UnloadLoad, are unnamed here, and the caller names
	/// start at 13.
	/// </summary>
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
		Border = 12,

		// values used by the callers
		BeginFromCard = 13,
		BeginFromImport = 14,
		BeginFromVehicleUnit = 15,
		BeginManual = 16,
		BorderCrossing = 17,
		Card = 18,
		Card2C = 19,
		Card2CVU = 20,
		CardVU = 21,
		CardVU2C = 22,
		CardVU2CVU = 23,
		EndFromCard = 24,
		EndFromImport = 25,
		EndFromVehicleUnit = 26,
		EndManual = 27,
		Gen1_File_Activity = 28,
		Gen1_File_CalibrationLog = 29,
		Gen1_File_Card = 30,
		Gen1_File_DriverPrefs = 31,
		Gen1_File_Event = 32,
		Gen1_File_Fault = 33,
		Gen1_File_Identification = 34,
		Gen1_File_Vehicle = 35,
		Gen2_DDD_Identification = 36,
		GnssBegin = 37,
		GnssEnd = 38,
		Manual = 39,
		ManualInput = 40,
		NationIsCoDriver = 41,
		NationIsDriver = 42,
		Null = 43,
		RegionIsCoDriver = 44,
		RegionIsCompany = 45,
		RegionIsDriver = 46,
		RegionIsOwner = 47,
		UNDEFINED = 48,
		VU = 49,
		VehicleUnitBegin = 50,
		VehicleUnitEnd = 51,
	}

	/// <summary>
	/// Unknown is 255, the top of the byte range, so the values 18–254 have no name.
	/// </summary>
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
		Unknown = 255
	}

	#endregion

	#region Message Analysis

	/// <summary>
	/// Standard classes run 0x00–0x0F, and the caller names continue in decimal from 16 (0x10) to
	/// 34 without gaps.
	/// </summary>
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
		TachographRecords = 0x0F,

		// values used by the callers
		DriverCalendarProblematic = 16,
		Environment = 17,
		Manufacturer = 18,
		Narrative = 19,
		Other = 20,
		OutOfScope = 21,
		PreviousCompany = 22,
		PreviousDriver = 23,
		RegulationSelection = 24,
		RestCompensation = 25,
		SafetyRest = 26,
		SafetyRestCalculation = 27,
		Scheduler = 28,
		TachoCalculation = 29,
		TachoSpeed = 30,
		TachoTimeDate = 31,
		Undefined = 32,
		Unknown = 33,
		Undocumented = 34,
	}

	/// <summary>
	/// Error, Warning and Information take 0, 1 and 2 implicitly, and the caller values jump to 7,
	/// which leaves 3–6 unnamed.
	/// </summary>
	public enum MessageType
	{
		Error,
		Warning,
		Information,

		// values used by the callers
		Standard = 7,
		Undefined = 8,
	}

	/// <summary>
	/// The standard severities rise from None 0 to MostSevere 4. The caller names from 5 on are
	/// numbered in alphabetical order, so their numbers say nothing about which one is more severe.
	/// </summary>
	public enum MessageSeverity : byte
	{
		None = 0,
		Minor = 1,
		Serious = 2,
		VerySevere = 3,
		MostSevere =4,

		// values used by the callers
		Critical = 5,
		Danger = 6,
		Debug = 7,
		Error = 8,
		Fatal = 9,
		Fault = 10,
		Felony = 11,
		Info = 12,
		Note = 13,
		Offence = 14,
		Undefined = 15,
		Warn = 16,
		Warning = 17,
	}

	public enum MessageState : byte
	{
		Active = 0,
		InProgress = 1,
		Solved = 2,

		// values used by the callers
		Accepted = 3,
		Acknowledged = 4,
		Confirmed = 5,
		Donotfind = 6,
		Ignored = 7,
		Justified = 8,
		MessageReadRecipient = 9,
		MessageSentOnce = 10,
		MessageSentScheduled = 11,
		None = 12,
		Open = 13,
		Present = 14,
		Processed = 15,
		REF_Checked = 16,
		REF_New = 17,
		REF_Read = 18,
		Undefined = 19,
		Unset = 20,
		Valid = 21,
		Messages = 22,
	}

	#endregion

	#region Regulations

	/// <summary>
	/// No member has the value 0, so an unset RegulationScope field holds an unnamed value; EU is
	/// 1.
	/// </summary>
	public enum RegulationScope
	{
		EU = 1,
		OUT = 2,

		// values used by the callers
		Car = 3,
		Company = 4,
		Driver = 5,
		DriverCard = 6,
		DriverRegulation_Week = 7,
		Excluded = 8,
		InRegulation = 9,
		Local = 10,
		MaximumPeriod = 11,
		NSV = 12,
		Primary = 13,
		Reference = 14,
		Secondary = 15,
		Settlement = 16,
	}

	/// <summary>
	/// Unk, Work and WorkTime take 0–2 implicitly, so Unk is the default, and the caller names
	/// continue from 3.
	/// </summary>
	public enum RegulationGroup
	{
		Unk,
		Work,
		WorkTime,

		// values used by the callers
		CalendarDay = 3,
		CalendarWeek = 4,
		Common = 5,
		Contextual = 6,
		Default = 7,
		Driver = 8,
		Driving = 9,
		DrivingTime = 10,
		EU = 11,
		Eec = 12,
		Invalid = 13,
		Other = 14,
		Others = 15,
		Part = 16,
		Primary = 17,
		R561 = 18,
		Reported = 19,
		Since = 20,
		Time10 = 21,
		Total = 22,
		Unknown = 23,
		Until = 24,
		Working = 25,
		WorkingTime = 26,
	}

	#endregion

	#region Report

	/// <summary>
	/// Numbering starts at 1, so 0 has no name.
	/// </summary>
	public enum ReportFileType
	{
		PDF = 1,

		ZIP = 2,

		// values used by the callers
		Excel = 3,
	}

	#endregion
}
