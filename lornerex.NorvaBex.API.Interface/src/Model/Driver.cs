namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

/// <summary>
/// A driver of the company: master data, regulations, documents, cards, data and evaluation.
/// </summary>
public class Driver
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	/// <summary>The driver's key under its older names (the older core looks drivers up by PersonID and files them by UID).</summary>
	[JsonIgnore]
	public string PersonID { get => Identity; set => Identity = value; }
	[JsonIgnore]
	public string UID { get => Identity; set => Identity = value; }

	[DB]
	public bool Archived { get; set; }

	[DB]
	public DateTime ArchivedTime { get; set; } = DateTime.MinValue;

	[DB]
	public string TimeZoneID { get; set; } = "";

	[DB]
	public PersonalInformation PersonalInformation { get; set; } = new();

	[DB]
	public DriverCompanyInformation CompanyInformation { get; set; } = new();

	[DB]
	public DrivingLicenseInfo DrivingLicenseInfo { get; set; } = new();

	[DB]
	public DriverDocuments PersonalDocuments { get; set; } = new();

	[DB]
	public List<DriverRegulation> Regulations { get; set; } = new();

	/// <summary>
	/// Regulations taken over from the company, and the ones in force (own and inherited); both
	/// are worked out when the driver is loaded.
	/// </summary>
	public List<DriverRegulation> InheritedRegulations { get; set; } = new();
	public List<DriverRegulation> EffectiveRegulations { get; set; } = new();

	[DBFolder]
	public List<DriverDocument> Documents { get; set; } = new();

	[DBFolder]
	public List<DriverCard> DriverCards { get; set; } = new();

	[DBObject]
	public DriverData DriverData { get; set; } = new();

	[DBObject]
	public DriverEvaluation Evaluation { get; set; }

	public string Root { get; set; } = "";
	public string Url { get; set; } = "";

	/// <summary>The file the driver's data came from last, and its kind (the older core keeps the file beside the driver).</summary>
	[DB]
	public string LastDriverDataSourceFile { get; set; } = "";
	[DB]
	public DriverDataSourceType LastDriverDataSourceType { get; set; }

	/// <summary>The driver's data (made when missing).</summary>
	public DriverData ToDriverData() => DriverData ??= new();
}

public class DriverCompanyInformation
{
	public bool IsConfigured { get; set; }
	public DateTime? EmploymentStartDate { get; set; }
	public DateTime? EmploymentEndDate { get; set; }
}

public class DrivingLicenseInfo
{
	public string DrivingLicenseNumber { get; set; } = "";
	public string DrivingLicenseIssuingAuthority { get; set; }
	public Nation DrivingLicenseIssuingNation { get; set; }
}

/// <summary>
/// Numbers and validity of the driver's personal documents.
/// </summary>
public class DriverDocuments
{
	public string AdrNumber { get; set; } = "";
	public DateTime? AdrValidUntil { get; set; }
	public string ProfessionalCardNumber { get; set; } = "";
	public DateTime? ProfessionalCardValidUntil { get; set; }
	public DateTime? DrivingLicenseValidUntil { get; set; }
	public string IdCardNumber { get; set; } = "";
	public DateTime? IdCardValidUntil { get; set; }
	public string PassportNumber { get; set; } = "";
	public DateTime? PassportValidUntil { get; set; }
	public DateTime? MedicalExamValidUntil { get; set; }
	public DateTime? PsychoTestValidUntil { get; set; }
	public DateTime? NightWorkExamValidUntil { get; set; }
}

/// <summary>
/// A document of a driver's time (leave, sickness, ...), covering TimeBegin to TimeEnd.
/// </summary>
public class DriverDocument
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public DriverDocumentType Type { get; set; }

	[DB]
	public DateTime TimeBegin { get; set; } = DateTime.MinValue;

	[DB]
	public DateTime TimeEnd { get; set; } = DateTime.MinValue;

	[DB]
	public string CardDriverFileName_Raw { get; set; } = "";

	public DateTime Key => TimeBegin;

	/// <summary>The uploaded file the document keeps, when and by whom it may be seen, and the driver it belongs to (none for company documents).</summary>
	[DB]
	public string FileUploadName { get; set; } = "";
	[DB]
	public DateTime FileUploadDateTime { get; set; } = DateTime.MinValue;
	[DB]
	public Document_Access Access { get; set; }
	[DB]
	public DriverIDType DriverIDType { get; set; }
	[DB]
	public string DriverIDNumber { get; set; }
	[DB]
	public string DriverUID { get; set; }

	/// <summary>The stored file of the document and the object holding it (set by the store).</summary>
	public MediaDataRef? MediaDataRef { get; set; }
	public object? Parent { get; set; }
}

/// <summary>
/// A document of the driver kept in the newer document layout.
/// </summary>
public class DriverNeuDocument : DriverDocument
{
}

/// <summary>
/// Where a stored file sits (path below the media folder) and the object it belongs to.
/// </summary>
public class MediaDataRef
{
	public string FullPath { get; set; } = "";
	public object? Parent { get; set; }
}

/// <summary>
/// All data of a driver, one source per card or declaration.
/// </summary>
public class DriverData
{
	[DBIdentity]
	public string Identity { get; set; } = nameof(DriverData);

	[DB]
	public int BuildVersion { get; set; }

	[DBFolder]
	public List<DriverDataSource> Sources { get; set; } = new();

	public string Root { get; set; } = "";

	public void SetRoot(string root) => Root = root;

	/// <summary>The data as the older core writes it (this model keeps one form).</summary>
	public DriverData ToDriverDataTyped() => this;

	/// <summary>Takes identity and root of other (to address the same stored object).</summary>
	public void Set(DriverData? other)
	{
		if (other == null) return;
		Identity = other.Identity;
		Root = other.Root;
	}
}

public class DriverDataSourceIdentification
{
	public DriverDataSourceType SourceType { get; set; }
	public DriverDataSourceGeneration SourceGeneration { get; set; }
	public string SourceName { get; set; } = "";
	/// <summary>The model of the device the source was read with, where known.</summary>
	public string? SourceModel { get; set; }

	public string Identity => $"{SourceType}_{SourceName}";

	/// <summary>Whether the source is the one this identifies (same type and name).</summary>
	public bool Matches(DriverDataSource? source) => source?.Source != null && source.Source.SourceType == SourceType && source.Source.SourceName == SourceName;
}

/// <summary>
/// The data of one source (card, vehicle unit, declaration): activities, periods and records.
/// </summary>
public class DriverDataSource
{
	[DBIdentity]
	public string Identity { get; set; } = "";

	[DB]
	public DriverDataSourceIdentification Source { get; set; } = new();

	[DB]
	public DateTime LastDownload { get; set; } = DateTime.MinValue;

	[DB]
	public DateTime TimeEnd { get; set; } = DateTime.MinValue;

	[DB]
	public List<DriverDataVehicle> Vehicles { get; set; } = new();

	public DriverActivities ActivitiesInternal { get; set; } = new();
	public SmallTimeIntervals DocumentedPeriodsInternal { get; set; } = new();
	public DriverWorkPeriods WorkPeriodsInternal { get; set; } = new();
	public GNSSPositions GNSSPositionsInternal { get; set; } = new();
	public NationsAndRegions NationsAndRegionsInternal { get; set; } = new();
	public LoadUnloadOperations LoadUnloadOperationsInternal { get; set; } = new();
	public LoadTypeEntries LoadTypeEntriesInternal { get; set; } = new();
	public DriverCardEvents DriverCardEventsInternal { get; set; } = new();
	public SpecificConditions SpecificConditionsInternal { get; set; } = new();

	/// <summary>
	/// The activities, documented periods, places, specific conditions and card events packed for
	/// the store, as VehicleData packs its records (each read packs the internal object anew, each
	/// write replaces it).
	/// </summary>
	[DBData]
	public byte[] Activities { get => ActivitiesInternal.ToBytes(); set => ActivitiesInternal = DriverActivities.FromBytes(value); }

	[DBData]
	public byte[] DocumentedPeriods { get => DocumentedPeriodsInternal.ToBytes(); set => DocumentedPeriodsInternal = SmallTimeIntervals.FromBytes(value); }

	[DBData]
	public byte[] NationsAndRegions { get => NationsAndRegionsInternal.ToBytes(); set => NationsAndRegionsInternal = lornerex.NorvaBex.API.Interface.NationsAndRegions.FromBytes(value); }

	[DBData]
	public byte[] SpecificConditions { get => SpecificConditionsInternal.ToBytes(); set => SpecificConditionsInternal = lornerex.NorvaBex.API.Interface.SpecificConditions.FromBytes(value); }

	[DBData]
	public byte[] DriverCardEvents { get => DriverCardEventsInternal.ToBytes(); set => DriverCardEventsInternal = lornerex.NorvaBex.API.Interface.DriverCardEvents.FromBytes(value); }

	public string Root { get; set; } = "";
	public string Url { get; set; } = "";

	public void SetRoot(string root) => Root = root;

	/// <summary>The stored file of the source and the object holding it (set by the store).</summary>
	public MediaDataRef? MediaDataRef { get; set; }
	public object? Parent { get; set; }

	/// <summary>
	/// Empties all records; identification and times stay.
	/// </summary>
	public void Clear()
	{
		Vehicles.Clear();
		ActivitiesInternal = new();
		DocumentedPeriodsInternal = new();
		WorkPeriodsInternal = new();
		GNSSPositionsInternal = new();
		NationsAndRegionsInternal = new();
		LoadUnloadOperationsInternal = new();
		LoadTypeEntriesInternal = new();
		DriverCardEventsInternal = new();
		SpecificConditionsInternal = new();
	}

	/// <summary>
	/// The vehicle the driver had a card in at time, allowing toleranceMinutes around its use.
	/// </summary>
	public DriverDataVehicle? FindVehicle(DateTime time, int toleranceMinutes)
	{
		MediumTime t = time;
		foreach (var v in Vehicles)
		{
			var sorted = v.CardInsertionsInternal.Dictionary.OrderBy(kv => kv.Key).ToList();
			for (int i = 0; i < sorted.Count; i++)
			{
				if (!sorted[i].Value) continue;
				DateTime begin = ((DateTime)sorted[i].Key).AddMinutes(-toleranceMinutes);
				DateTime end = i + 1 < sorted.Count ? ((DateTime)sorted[i + 1].Key).AddMinutes(toleranceMinutes) : DateTime.MaxValue;
				if (begin <= time && time < end) return v;
			}
		}
		return null;
	}

	/// <summary>
	/// Card insertions over all vehicles, in time order.
	/// </summary>
	public List<DriverCardInsertion> GetCardInsertions()
	{
		var result = new List<DriverCardInsertion>();
		foreach (var v in Vehicles)
		{
			var sorted = v.CardInsertionsInternal.Dictionary.OrderBy(kv => kv.Key).ToList();
			for (int i = 0; i < sorted.Count; i++)
			{
				if (!sorted[i].Value) continue;
				var end = i + 1 < sorted.Count ? sorted[i + 1].Key : MediumTime.MaxValue;
				result.Add(new DriverCardInsertion
				{
					Vehicle = v,
					VehicleRegistrationNumber = v.VehicleNumber,
					TimeBegin = sorted[i].Key,
					TimeEnd = end,
					OdometerBegin = v.OdometerValuesInternal.GetOdometerValueAtOrBefore(sorted[i].Key, -1),
					OdometerEnd = i + 1 < sorted.Count ? v.OdometerValuesInternal.GetOdometerValueAtOrBefore(end, -1) : -1
				});
			}
		}
		return result.OrderBy(i => i.TimeBegin).ToList();
	}
}

/// <summary>
/// One stay of the card in a vehicle; odometer values are -1 where none was recorded.
/// </summary>
public class DriverCardInsertion
{
	public DriverDataVehicle Vehicle { get; set; }
	public string VehicleRegistrationNumber { get; set; } = "";
	public DateTime TimeBegin { get; set; }
	public DateTime TimeEnd { get; set; }
	public long OdometerBegin { get; set; } = -1;
	public long OdometerEnd { get; set; } = -1;
}

/// <summary>
/// A vehicle the driver used, as the source records it.
/// </summary>
public class DriverDataVehicle
{
	public string Identity { get; set; } = "";
	public string VehicleNumber { get; set; } = "";
	public string VehicleIdentificationNumber { get; set; } = "";
	public string VehicleRegistrationNation { get; set; } = "";

	[JsonIgnore]
	public DriverCardInsertions CardInsertionsInternal { get; set; } = new();

	[JsonIgnore]
	public VehicleOdometerValues OdometerValuesInternal { get; set; } = new();

	/// <summary>The insertions and odometer values packed, so the source's stored vehicle list keeps them.</summary>
	public byte[] CardInsertions { get => CardInsertionsInternal.ToBytes(); set => CardInsertionsInternal = DriverCardInsertions.FromBytes(value); }

	public byte[] OdometerValues { get => OdometerValuesInternal.ToBytes(); set => OdometerValuesInternal = VehicleOdometerValues.FromBytes(value); }
}

public struct DriverActivity
{
	public DriverActivityType Type { get; set; }
	public DriverActivitySlot Slot { get; set; }
	public DriverActivityCardState CardState { get; set; }
	public DriverActivityWorkMode WorkMode { get; set; }
	public bool IsSessionOpen { get; set; }

	public DriverActivity(DriverActivityType type, DriverActivitySlot slot, DriverActivityCardState cardState, DriverActivityWorkMode workMode, bool isSessionOpen)
	{
		Type = type;
		Slot = slot;
		CardState = cardState;
		WorkMode = workMode;
		IsSessionOpen = isSessionOpen;
	}
}

public class DriverActivityItem
{
	public SmallTime Time { get; set; }
	public DriverActivity Activity { get; set; }
}

/// <summary>
/// Activities by their start minute; each lasts until the next one starts.
/// </summary>
public class DriverActivities
{
	public Dictionary<SmallTime, DriverActivity> Dictionary { get; set; } = [];

	public List<DriverActivityItem> GetSortedActivities()
		=> Dictionary.OrderBy(kv => kv.Key).Select(kv => new DriverActivityItem { Time = kv.Key, Activity = kv.Value }).ToList();

	public byte[] ToBytes()
	{
		using var ms = new System.IO.MemoryStream();
		new CollectionSerializer(new BinarySerializer(ms, true)).SerializeDictionary(Dictionary, "DRVACTS",
			(s, k) => s.WriteInt32(k.Value),
			(s, v) =>
			{
				s.WriteByte((byte)v.Type);
				s.WriteByte((byte)v.Slot);
				s.WriteByte((byte)v.CardState);
				s.WriteByte((byte)v.WorkMode);
				s.WriteByte(v.IsSessionOpen ? (byte)1 : (byte)0);
			});
		return ms.ToArray();
	}

	public static DriverActivities FromBytes(byte[] data)
	{
		if (data == null) return new DriverActivities();
		using var ms = new System.IO.MemoryStream(data);
		return new DriverActivities
		{
			Dictionary = new CollectionSerializer(new BinarySerializer(ms, true)).DeserializeDictionary("DRVACTS",
				s => new SmallTime(s.ReadInt32()),
				s => new DriverActivity((DriverActivityType)s.ReadByte(), (DriverActivitySlot)s.ReadByte(), (DriverActivityCardState)s.ReadByte(), (DriverActivityWorkMode)s.ReadByte(), s.ReadByte() == 1))
		};
	}

	/// <summary>
	/// Time per activity type within [begin, end]: each activity lasts until the next one starts,
	/// the last one until now.
	/// </summary>
	public Dictionary<DriverActivityType, TimeSpan> Sum(DateTime begin, DateTime end)
	{
		var totals = new Dictionary<DriverActivityType, TimeSpan>();
		var items = GetSortedActivities();
		for (int i = 0; i < items.Count; i++)
		{
			DateTime b = items[i].Time;
			DateTime e = i < items.Count - 1 ? (DateTime)items[i + 1].Time : DateTime.UtcNow;
			if (b < begin) b = begin;
			if (e > end) e = end;
			if (e > b)
			{
				totals.TryGetValue(items[i].Activity.Type, out var total);
				totals[items[i].Activity.Type] = total + (e - b);
			}
		}
		return totals;
	}
}

/// <summary>
/// An activity change recorded by a vehicle unit.
/// </summary>
public class VehicleActivity
{
	public VehicleActivityType Type { get; set; }
	public VehicleActivitySlot Slot { get; set; }
	public VehicleActivityCardState CardState { get; set; }
	public VehicleActivityWorkMode WorkMode { get; set; }
}

public class VehicleActivityItem
{
	public SmallTime Time { get; set; }
	public VehicleActivity Activity { get; set; }
}

/// <summary>
/// Activities of one slot of a vehicle unit, by their start minute.
/// </summary>
public class VehicleActivities
{
	public Dictionary<SmallTime, VehicleActivity> Dictionary { get; set; } = [];

	public List<VehicleActivityItem> GetSortedActivities()
		=> Dictionary.OrderBy(kv => kv.Key).Select(kv => new VehicleActivityItem { Time = kv.Key, Activity = kv.Value }).ToList();

	public byte[] ToBytes()
	{
		using var ms = new System.IO.MemoryStream();
		new CollectionSerializer(new BinarySerializer(ms, true)).SerializeDictionary(Dictionary, "VEHACTS",
			(s, k) => s.WriteInt32(k.Value),
			(s, v) =>
			{
				s.WriteByte((byte)v.Type);
				s.WriteByte((byte)v.Slot);
				s.WriteByte((byte)v.CardState);
				s.WriteByte((byte)v.WorkMode);
			});
		return ms.ToArray();
	}

	public static VehicleActivities FromBytes(byte[] data)
	{
		if (data == null) return new VehicleActivities();
		using var ms = new System.IO.MemoryStream(data);
		return new VehicleActivities
		{
			Dictionary = new CollectionSerializer(new BinarySerializer(ms, true)).DeserializeDictionary("VEHACTS",
				s => new SmallTime(s.ReadInt32()),
				s => new VehicleActivity { Type = (VehicleActivityType)s.ReadByte(), Slot = (VehicleActivitySlot)s.ReadByte(), CardState = (VehicleActivityCardState)s.ReadByte(), WorkMode = (VehicleActivityWorkMode)s.ReadByte() })
		};
	}
}

public readonly record struct EventFaultKey(MediumTime TimeBegin, EventFaultType Type);

public class DriverCardEvent
{
	public MediumTime TimeEnd { get; set; }
	public string VehicleRegistrationIdentification { get; set; } = "";
}

public class DriverCardEvents
{
	public Dictionary<EventFaultKey, DriverCardEvent> Dictionary { get; set; } = [];

	public void Add(MediumTime timeBegin, EventFaultType type, MediumTime timeEnd, string vehicleRegistrationIdentification)
		=> Dictionary[new EventFaultKey(timeBegin, type)] = new DriverCardEvent { TimeEnd = timeEnd, VehicleRegistrationIdentification = vehicleRegistrationIdentification ?? "" };

	public byte[] ToBytes()
	{
		using var ms = new System.IO.MemoryStream();
		new CollectionSerializer(new BinarySerializer(ms, true)).SerializeDictionary(Dictionary, "CRDEVTS",
			(s, k) => { s.WriteInt32(k.TimeBegin.Minutes); s.WriteByte(k.TimeBegin.Seconds); s.WriteByte((byte)k.Type); },
			(s, v) => { s.WriteInt32(v.TimeEnd.Minutes); s.WriteByte(v.TimeEnd.Seconds); s.WriteText(v.VehicleRegistrationIdentification); });
		return ms.ToArray();
	}

	public static DriverCardEvents FromBytes(byte[] data)
	{
		if (data == null) return new DriverCardEvents();
		using var ms = new System.IO.MemoryStream(data);
		return new DriverCardEvents
		{
			Dictionary = new CollectionSerializer(new BinarySerializer(ms, true)).DeserializeDictionary("CRDEVTS",
				s => new EventFaultKey(new MediumTime(s.ReadInt32(), s.ReadByte()), (EventFaultType)s.ReadByte()),
				s => new DriverCardEvent { TimeEnd = new MediumTime(s.ReadInt32(), s.ReadByte()), VehicleRegistrationIdentification = s.ReadText() })
		};
	}

	public List<DriverCardEventItem> ToSortedList()
		=> Dictionary.OrderBy(kv => kv.Key.TimeBegin).Select(kv => new DriverCardEventItem
		{
			Key = kv.Key,
			TimeBegin = kv.Key.TimeBegin,
			TimeEnd = kv.Value.TimeEnd,
			VehicleRegistrationIdentification = kv.Value.VehicleRegistrationIdentification
		}).ToList();
}
