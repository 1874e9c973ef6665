/*
 * Turns raw tachograph file bytes and driver data held in public API objects into calls on the
 * internal parsing and driver-evaluation engine, then copies the engine's results back into API
 * objects. File bytes enter through GetFileInfo, which detects the file type and sends the stream
 * to the card or vehicle reader; the caller's GetState chooses whether a string tree is built and
 * whether the parsed object is handed back. Evaluate runs in a fixed order:
 * ComputeUndocumentedPeriods first stores undocumented intervals on the evaluation, then
 * ConvertDriverEvaluationInput reads them while building the engine input, and only then is each
 * regulation result converted. ExtendUndocumentedPeriods works on an evaluation whose
 * RegulationEvaluations are already filled, because it attaches its message to one of them.
 */
using lornerex.App.SmartCard;
using lornerex.NorvaBex.Digitach;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.Tools;
using lornerex.NorvaBex.Mishmash;
using lornerex.NorvaBex.Cards;
using lornerex.NorvaBex.analyzer;
using lornerex.NorvaBex.Messages;
using TachoCardFileInfo = lornerex.NorvaBex.API.Interface.DriverCardFileInfo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;

namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// Keeps no state between calls; the only per-call data carrier is the nested GetState object
    /// that the caller passes into GetFileInfo.
    /// </summary>
    internal class bbWelmerio_Core_Engine_API
    {
        /// <summary>
        /// Copies the node tree depth-first by recursion, so the call depth equals the tree depth.
        /// Each node's text comes from its ToString, and its children keep their original order.
        /// </summary>
        private StringTree GetStringTree(lornerex.NorvaBex.Tools.bbTreezualizerNode node)
        {
            lornerex.NorvaBex.API.Interface.StringTree ret = new lornerex.NorvaBex.API.Interface.StringTree();
            ret.Value = node.ToString();
            foreach (lornerex.NorvaBex.Tools.bbTreezualizerNode child in node.Nodes)
            {
                ret.Children.Add(GetStringTree(child));
            }
            return ret;
        }

        /// <summary>
        /// Matches on the group code string. Only "EU" and "Other" are accepted, and any other code
        /// throws, which aborts GetSupportedRegulations or ConvertDriverRegulationEvaluation for
        /// the whole call rather than skipping one entry.
        /// </summary>
        internal lornerex.NorvaBex.API.Interface.RegulationGroup ConvertRegulationGroup(bbRegulationGroup group)
        {
            if (group.GetCode() == "EU")
            {
                return lornerex.NorvaBex.API.Interface.RegulationGroup.EU;
            }
            else if (group.GetCode() == "Other")
            {
                return lornerex.NorvaBex.API.Interface.RegulationGroup.Other;
            }
            else
            {
                throw new Exception("bbWelmerio_Core_Engine_API: " + group.GetCode() + " is not a valid bbRegulationGroup.");
            }
        }

        internal lornerex.NorvaBex.API.Interface.RegulationInfo[] GetSupportedRegulations()
        {
            var ret = new List<lornerex.NorvaBex.API.Interface.RegulationInfo>();
            // Builds one RegulationInfo for each class the registry returns.
            foreach (bbRegulation i in lornerex.NorvaBex.Mishmash.bbRegulations.GetClasses(true))
            {
                lornerex.NorvaBex.API.Interface.RegulationInfo entry = new RegulationInfo();
                entry.Name = i.GetName();
                entry.Description = i.GetDescription();
                entry.Group = ConvertRegulationGroup(i.GetGroup());
                // An empty country code is reported as "?" so that callers never receive an empty
                // string.
                entry.CountryCode = i.GetCountryCode() == "" ? "?" : i.GetCountryCode();
                // A regulation counts as country default only if it is not mini-daily and an
                // instance created from its name reports IsDefault. If Instantiate yields null,
                // the ?? turns the result into false instead of throwing.
                entry.IsCountryDefault = !i.IsMiniDaily() && (lornerex.NorvaBex.Mishmash.bbRegulations.Instantiate(i.GetName())?.IsDefault() ?? false);
                ret.Add(entry);
            }
            return ret.ToArray();
        }

        /// <summary>
        /// Expects the stream to be positioned at the start of the data; GetFileInfo rewinds it
        /// before calling. The method throws if the parsed file is not a bbCardFileGen1, and that
        /// exception propagates to the caller of GetFileInfo.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.FileInfo GetFileInfoCard(string filename, Stream stream, GetState state)
        {
            lornerex.NorvaBex.API.Interface.FileInfo ret = new lornerex.NorvaBex.API.Interface.FileInfo();
            ret.Filename = filename;
            ret.Succeeded = true;
            lornerex.NorvaBex.Mishmash.bbCardFile file = lornerex.NorvaBex.Mishmash.bbCardFile.Parse(stream);
            file.Sign();

            if (file is not lornerex.NorvaBex.Cards.bbCardFileGen1 fileGen1)
            {
                throw new Exception("This is not a Card file.");
            }
            ret.DriverCardFileInfo = new TachoCardFileInfo();
            ret.DriverCardFileInfo.FileName = fileGen1.GetName();
            // SignatureOK is true only for the Passed state. SignatureMessage keeps the full
            // verification text in every state, so callers can show why a check did not pass.
            ret.DriverCardFileInfo.SignatureOK = file.GetVerification().GetState() == bbCardVerificationState.Passed;
            ret.DriverCardFileInfo.SignatureMessage = file.GetVerification().ToString();
            ret.DriverCardFileInfo.LastCardDownload = fileGen1.GetDownloadPeriod();
            ret.DriverCardFileInfo.CardInformations = fileGen1.GetInformations();
            // The tree is built only when requested, because walking the whole card structure is
            // extra work that plain file summaries do not need.
            if (state.GetDetailedInformations == true)
            {
                bbTreezualizerNode tree = new lornerex.NorvaBex.Tools.bbTreezualizerNode(fileGen1, "Driver Card", "Driver Card information in a tree format.", "An error occured while creating Treezualizer tree.");
                ret.DriverCardFileInfo.DetailedInformations = GetStringTree(tree);
            }
            // When the caller sets GetCard, the parsed Gen1 card object is returned through state.
            // If GetCard is false, state.Card is left as it was.
            if (state.GetCard == true) state.Card = file as lornerex.NorvaBex.Cards.bbCardFileGen1;
            return ret;
        }

        /// <summary>
        /// Does for vehicle unit files what GetFileInfoCard does for cards, reading from the same
        /// rewound stream.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.FileInfo GetFileInfoVehicle(string filename, Stream stream, GetState state)
        {
            lornerex.NorvaBex.API.Interface.FileInfo ret = new lornerex.NorvaBex.API.Interface.FileInfo();
            ret.Filename = filename;
            ret.Succeeded = true;
            lornerex.NorvaBex.Mishmash.bbVehicleFile file = new lornerex.NorvaBex.Mishmash.bbVehicleFile();
            file.Parse(stream);
            file.Sign();
            ret.VehicleFileInfo = new VehicleFileInfo();
            ret.VehicleFileInfo.FileName = file.GetName();
            ret.VehicleFileInfo.SignatureOK = file.Verification.GetState() == bbCardVerificationState.Passed;
            ret.VehicleFileInfo.SignatureMessage = file.Verification.ToString();
            ret.VehicleFileInfo.Vehicle = file.GetVehicle();
            // VIN is taken from the parsed vehicle's identification. If GetVehicle or its
            // Identification is null, this line throws a NullReferenceException.
            ret.VehicleFileInfo.VIN = ret.VehicleFileInfo.Vehicle.Identification.VehicleIdentificationNumber;
            ret.VehicleFileInfo.LastVehicleDownload = file.GetDate();
            if (state.GetDetailedInformations == true)
            {
                bbTreezualizerNode tree = new lornerex.NorvaBex.Tools.bbTreezualizerNode(file, "Driver Card", "Driver Card information in a tree format.", "An error occured while creating Treezualizer tree.");
                ret.VehicleFileInfo.DetailedInformations = GetStringTree(tree);
            }
            // The parsed vehicle file goes back to the caller only when GetVehicle is set.
            if (state.GetVehicle == true) state.Vehicle = file;
            return ret;
        }

        /// <summary>
        /// Wraps the bytes in a MemoryStream that is disposed on every exit path, detects the file
        /// type, and dispatches to the matching reader.
        /// </summary>
        internal lornerex.NorvaBex.API.Interface.FileInfo GetFileInfo(lornerex.NorvaBex.API.Interface.FileData fileData, GetState state)
        {
            using (MemoryStream ms = new MemoryStream(fileData.Bytes))
            {
                dtTachoFileType type = dtTachoFile.DetectFileType(ms);
                if (type == dtTachoFileType.Card)
                {
                    // Rewinds to the first byte so the parser starts at the beginning, however far
                    // type detection has read.
                    ms.Position = 0;
                    return GetFileInfoCard(fileData.FileName, ms, state);
                }
                else if (type == dtTachoFileType.Vehicle)
                {
                    ms.Position = 0;
                    return GetFileInfoVehicle(fileData.FileName, ms, state);
                }
            }

            // Reached for every detected type other than Card or Vehicle; by then the stream has
            // already been disposed.
            throw new Exception("Data is incorrect, cannot detect correct Tacho file type.");
        }

        /// <summary>
        /// Maps the API activity type to the engine's activity names. Only Driving, Work and
        /// Availability get their own names; every other type, including Undefined, becomes
        /// "Break".
        /// </summary>
        private string ToStringA(lornerex.NorvaBex.API.Interface.DriverActivity activity)
        {
            if (activity.Type == lornerex.NorvaBex.API.Interface.DriverActivityType.Driving)
            {
                return "Driving";
            }
            else if (activity.Type == lornerex.NorvaBex.API.Interface.DriverActivityType.Work)
            {
                return "Work";
            }
            else if (activity.Type == lornerex.NorvaBex.API.Interface.DriverActivityType.Availability)
            {
                return "Availability";
            }
            else
            {
                return "Break";
            }
        }

        /// <summary>
        /// Checks whether the system knows a time zone id by trying the lookup and catching any
        /// exception; the zone that is found is discarded.
        /// </summary>
        private static bool TryFindTimeZoneLocal(string id)
        {
            try
            {
                TimeZoneInfo.FindSystemTimeZoneById(id);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the engine input in a fixed order: initialise, insert default regulations, add
        /// caller regulations, close the regulation list, add ferry and out-of-scope intervals, add
        /// undocumented intervals, add activities and the closing break, add nation/region items,
        /// and finally TurnOff and Finish. The driver parameter is not read here.
        /// </summary>
        private lornerex.NorvaBex.Mishmash.bbDriverEvaluation ConvertDriverEvaluationInput(
            lornerex.NorvaBex.API.Interface.Driver driver,
            lornerex.NorvaBex.API.Interface.DriverDataSource source,
            lornerex.NorvaBex.API.Interface.DriverEvaluation evaluation,
            List<lornerex.NorvaBex.API.Interface.DriverRegulation> regulations
            )
        {
            lornerex.NorvaBex.Mishmash.bbDriverEvaluation input = new lornerex.NorvaBex.Mishmash.bbDriverEvaluation();
            input.Initialize();
            input.DriverRegulations.DefaultInsertion();
            foreach (lornerex.NorvaBex.API.Interface.DriverRegulation reg in regulations)
            {
                // The scope label sent to the engine is "Transport" only for NSV; every other
                // RegulationScope value becomes "Private".
                string scope = "Private";
                if (reg.RegulationScope == RegulationScope.NSV) scope = "Transport";
                // An unknown or empty time zone falls back to UTC.
                string tz = reg.TimeZoneID;
                if (string.IsNullOrEmpty(tz) || !TryFindTimeZoneLocal(tz)) tz = TimeZoneInfo.Utc.Id;
                input.DriverRegulations.AddEntry(0, reg.Time, scope, reg.RegulationName, tz);
            }
            // Closes the regulation list after all caller entries have been added, before any
            // intervals or activities go in.
            input.DriverRegulations.AddFinalEntry();
            // Ferry/train and out-of-scope intervals are requested up to source.TimeEnd and tagged
            // with the engine's own regulation codes and a "Transport" scope.
            foreach ((lornerex.NorvaBex.API.Interface.MediumTime TimeBegin, lornerex.NorvaBex.API.Interface.MediumTime TimeEnd) interval in source.SpecificConditionsInternal.GetFerryTrainIntervals(source.TimeEnd))
            {
                input.AddEntry(interval.TimeBegin, interval.TimeEnd, bbDriverRegulationCode.Ferry, "Transport", "Ferry/train crossing");
            }
            foreach ((lornerex.NorvaBex.API.Interface.MediumTime TimeBegin, lornerex.NorvaBex.API.Interface.MediumTime TimeEnd) interval in source.SpecificConditionsInternal.GetOutOfScopeIntervals(source.TimeEnd))
            {
                input.AddEntry(interval.TimeBegin, interval.TimeEnd, bbDriverRegulationCode.OutOfScope, "Transport", "Out of scope");
            }
            // Reads the undocumented intervals that ComputeUndocumentedPeriods stored, so that
            // method must run first, as Evaluate makes sure it does.
            foreach (lornerex.NorvaBex.API.Interface.SmallTimeInterval interval in evaluation.UndocumentedPeriodsInternal.Items)
            {
                input.GetUndocumentedTimes().AddInterval(new lornerex.NorvaBex.Mishmash.bbDriverActivity(interval.TimeBegin, interval.TimeEnd));
            }
            DateTime timeEnd = source.TimeEnd;
            // The activity window runs from 13 months before the evaluation time up to, but not
            // including, source.TimeEnd. For example, an activity 14 months before the evaluation
            // time is skipped, and one stamped exactly at source.TimeEnd is skipped as well.
            DateTime timeBegin = evaluation.Time.AddMonths(-13);
            foreach (lornerex.NorvaBex.API.Interface.DriverActivityItem activity in source.ActivitiesInternal.GetSortedActivities())
            {
                if (activity.Time < timeBegin) continue;
                if (activity.Time >= timeEnd) continue;
                // Activities arrive sorted by time and each is passed with the same begin and end
                // time. The co-driver flag is set only when WorkMode is Co_Driver.
                input.AddActivity(ToStringA(activity.Activity), activity.Time, activity.Time, activity.Activity.WorkMode == lornerex.NorvaBex.API.Interface.DriverActivityWorkMode.Co_Driver);
            }
            // A break is appended at timeEnd after the loop, so the engine always receives an
            // entry at the source end, even when no activities fall inside the window.
            input.AddActivity("Break", timeEnd, timeEnd, false);
            // Nation/region items use the same half-open window as the activities.
            foreach (lornerex.NorvaBex.API.Interface.NationAndRegionItem item in source.NationsAndRegionsInternal.ToSortedList())
            {
                if (item.Time < timeBegin) continue;
                if (item.Time >= timeEnd) continue;
                string? scope = ConvertNationAndRegionSource(item.NationAndRegion.Source);
                // Sources that ConvertNationAndRegionSource maps to null are dropped rather than
                // sent with an empty scope.
                if (scope is null) continue;
                input.GetNationsAndRegions().Add(new bbTachographNationAndRegionItem(item.Time, scope, item.NationAndRegion.Nation.ToTachoCode(), item.NationAndRegion.Region.ToString()));
            }
            // TurnOff and Finish come last, after every entry has been added; nothing may be added
            // to the input after Finish.
            input.TurnOff(true);
            input.Finish();
            return input;
        }

        /// <summary>
        /// Maps the API source to the engine's scope label. Several sources share a label: Card and
        /// Card2C both give "CARD", and VU and ManualInput both give "VU DOWNLOAD". Any unlisted
        /// value gives null, and the caller drops that item.
        /// </summary>
        private static string? ConvertNationAndRegionSource(lornerex.NorvaBex.API.Interface.NationAndRegionSource source)
        {
            switch (source)
            {
                case NationAndRegionSource.Card2C:        return "CARD";
                case NationAndRegionSource.CardVU2C:      return "CARD VU";
                case NationAndRegionSource.VU:            return "VU DOWNLOAD";
                case NationAndRegionSource.Card:          return "CARD";
                case NationAndRegionSource.CardVU:        return "CARD VU";
                case NationAndRegionSource.ManualInput:   return "VU DOWNLOAD";
                case NationAndRegionSource.Card2CVU:      return "VU 2C";
                case NationAndRegionSource.CardVU2CVU:    return "VU-2C VU";
                default:                                  return null;
            }
        }

        /// <summary>
        /// Starts from Undefined and tests the engine type string against fixed names. The names
        /// are all different, so at most one test matches, and an unmatched string leaves
        /// Undefined. Slot, CardState and WorkMode are always set to Undefined, Present and Single,
        /// whatever the engine activity carried.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.DriverActivity ConvertToDriverActivityType(lornerex.NorvaBex.analyzer.bbDriverActivity api)
        {
            lornerex.NorvaBex.API.Interface.DriverActivity ret = new lornerex.NorvaBex.API.Interface.DriverActivity();
            ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Undefined;
            if (api.GetTypeString() == "Driving") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Driving; }
            if (api.GetTypeString() == "Work") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Work; }
            if (api.GetTypeString() == "Availability") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Availability; }
            if (api.GetTypeString() == "Out of Scope") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.OutOfScope; }
            if (api.GetTypeString() == "Unknown") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Unknown; }
            if (api.GetTypeString() == "Undocumented") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Undocumented; }
            if (api.GetTypeString() == "Break") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Break; }
            if (api.GetTypeString() == "Ferry") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Ferry; }
            if (api.GetTypeString() == "3-item daily rest") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Rest9h3; }
            if (api.GetTypeString() == "2-item daily rest") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Rest9h; }
            if (api.GetTypeString() == "reduced daily rest") { ret.Type = lornerex.NorvaBex.API.Interface.DriverActivityType.Rest9hr; }
            ret.Slot = lornerex.NorvaBex.API.Interface.DriverActivitySlot.Undefined;
            ret.CardState = lornerex.NorvaBex.API.Interface.DriverActivityCardState.Present;
            ret.WorkMode = lornerex.NorvaBex.API.Interface.DriverActivityWorkMode.Single;
            return ret;
        }

        /// <summary>
        /// Maps each engine message class to the API class of the same name. A value without a case
        /// throws, which aborts the conversion of the whole regulation evaluation.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.MessageClass ConvertMessageClass(bbCoreMessageClass entry)
        {
            switch (entry)
            {
                case bbCoreMessageClass.Environment: return lornerex.NorvaBex.API.Interface.MessageClass.Environment;
                case bbCoreMessageClass.Manufacturer: return lornerex.NorvaBex.API.Interface.MessageClass.Manufacturer;
                case bbCoreMessageClass.OutOfScope: return lornerex.NorvaBex.API.Interface.MessageClass.OutOfScope;
                case bbCoreMessageClass.PreviousCompany: return lornerex.NorvaBex.API.Interface.MessageClass.PreviousCompany;
                case bbCoreMessageClass.PreviousDriver: return lornerex.NorvaBex.API.Interface.MessageClass.PreviousDriver;
                case bbCoreMessageClass.RegulationSelection: return lornerex.NorvaBex.API.Interface.MessageClass.RegulationSelection;
                case bbCoreMessageClass.RestCompensation: return lornerex.NorvaBex.API.Interface.MessageClass.RestCompensation;
                case bbCoreMessageClass.SafetyRestCalculation: return lornerex.NorvaBex.API.Interface.MessageClass.SafetyRestCalculation;
                case bbCoreMessageClass.SafetyRest: return lornerex.NorvaBex.API.Interface.MessageClass.SafetyRest;
                case bbCoreMessageClass.Scheduler: return lornerex.NorvaBex.API.Interface.MessageClass.Scheduler;
                case bbCoreMessageClass.TachoCalculation: return lornerex.NorvaBex.API.Interface.MessageClass.TachoCalculation;
                case bbCoreMessageClass.TachoSpeed: return lornerex.NorvaBex.API.Interface.MessageClass.TachoSpeed;
                case bbCoreMessageClass.TachoTimeDate: return lornerex.NorvaBex.API.Interface.MessageClass.TachoTimeDate;
                case bbCoreMessageClass.Unknown: return lornerex.NorvaBex.API.Interface.MessageClass.Unknown;
                case bbCoreMessageClass.WeeklyRest: return lornerex.NorvaBex.API.Interface.MessageClass.WeeklyRest;
                case bbCoreMessageClass.Narrative: return lornerex.NorvaBex.API.Interface.MessageClass.Narrative;
                default: throw new Exception("Not implemented: "+entry);
            }
        }

        /// <summary>
        /// Maps severities one to one, in the same way as the class mapping; an unlisted severity
        /// throws.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.MessageSeverity ConvertMessageSeverity(bbCoreMessageSeverity entry)
        {
            switch (entry)
            {
                case bbCoreMessageSeverity.Fault: return lornerex.NorvaBex.API.Interface.MessageSeverity.Fault;
                case bbCoreMessageSeverity.Warning: return lornerex.NorvaBex.API.Interface.MessageSeverity.Warning;
                case bbCoreMessageSeverity.Offence: return lornerex.NorvaBex.API.Interface.MessageSeverity.Offence;
                case bbCoreMessageSeverity.Felony: return lornerex.NorvaBex.API.Interface.MessageSeverity.Felony;
                case bbCoreMessageSeverity.Info: return lornerex.NorvaBex.API.Interface.MessageSeverity.Info;
                default: throw new Exception("Not implemented: "+entry);
            }
        }

        /// <summary>
        /// Identity is the message code followed by the begin and end days in dd.MM.yyyy format, so
        /// two messages with the same code over the same days get the same identity even if their
        /// times of day differ.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.Message ConvertMessage(bbCoreMessage entry)
        {
            lornerex.NorvaBex.API.Interface.Message ret = new lornerex.NorvaBex.API.Interface.Message();
            ret.Identity = entry.GetCode().ToString() + " " + entry.GetTimeBegin().ToString("dd.MM.yyyy") + "-" + entry.GetTimeEnd().ToString("dd.MM.yyyy");
            ret.Type = lornerex.NorvaBex.API.Interface.MessageType.Undefined;
            // Undefined and Info both become Information, and Offence becomes Error. Any other
            // engine message type stays Undefined.
            if (entry.GetMessageType() == bbCoreMessageType.Undefined)
            {
                ret.Type = lornerex.NorvaBex.API.Interface.MessageType.Information;
            }
            if (entry.GetMessageType() == bbCoreMessageType.Info)
            {
                ret.Type = lornerex.NorvaBex.API.Interface.MessageType.Information;
            }
            if (entry.GetMessageType() == bbCoreMessageType.Offence)
            {
                ret.Type = lornerex.NorvaBex.API.Interface.MessageType.Error;
            }
            ret.TimeBegin = entry.GetTimeBegin();
            ret.TimeEnd = entry.GetTimeEnd();
            ret.MessageID = entry.GetCode();
            ret.Class = ConvertMessageClass(entry.GetClass());
            ret.Params = entry.GetParams();
            ret.Severity = ConvertMessageSeverity(entry.GetSeverity());
            // The legal reference is copied field by field from the engine message's law code,
            // section, subsection and point.
            ret.LegalReference = new LegalReference() { LawCode = entry.GetLawCode(), Section = entry.GetSection(), Subsection = entry.GetSubsection(), Point = entry.GetPoint() };
            return ret;
        }

        /// <summary>
        /// Copies one engine regulation result into the API form: activities, weekly rests, rest
        /// compensations, AETR days, safety rests, crew and night periods, and messages.
        /// </summary>
        private lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation ConvertDriverRegulationEvaluation(
            lornerex.NorvaBex.Mishmash.bbDriverEvaluation input, bbDriverRegulationEvaluation r)
        {
            lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation ret = new lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation();
            // Identity falls back to "?" when the regulation code is null. At the end it also
            // becomes PeriodName and is stamped onto every message.
            ret.Identity = r.GetIdentity().GetRegulationCode() ?? "?";
            ret.Regulation = new RegulationInfo() { Name = r.GetIdentity().GetRegulationCode(), Description = r.GetIdentity().GetRegulationName(), Group = ConvertRegulationGroup(r.GetIdentity().GetGroup()) };
            foreach (lornerex.NorvaBex.analyzer.bbDriverActivity item in r.GetActivity())
            {
                // Activities are keyed by their origin, so a later item with the same origin
                // overwrites an earlier one instead of adding a duplicate.
                ret.ActivitiesInternal.Dictionary[item.GetOrigin()] = this.ConvertToDriverActivityType(item);
            }
            foreach (lornerex.NorvaBex.analyzer.bbDriverWeeklyRest item in r.GetWeeklyRests().GetTemplates())
            {
                lornerex.NorvaBex.API.Interface.WeeklyRestInterval itemNew = new WeeklyRestInterval();
                itemNew.TimeBegin = (lornerex.NorvaBex.API.Interface.SmallTime)item.IntervalBegin;
                itemNew.TimeEnd = (lornerex.NorvaBex.API.Interface.SmallTime)item.IntervalEnd;
                itemNew.IsWeekRest = item.Done;
                // The per-week data and irregular transport end are filled in only for
                // bbDriverWeeklyRestEx4 templates; other templates produce an interval whose Weeks
                // list is left empty.
                if (item is lornerex.NorvaBex.analyzer.bbDriverWeeklyRestEx4 item4)
                {
                    itemNew.IrregularTransportEnd = item4.GetIrregularTransportEnd();
                    foreach (lornerex.NorvaBex.analyzer.bbDriverWeeklyRestEx4.Data itemData in item4.GetDataAll())
                    {
                        // Each week keeps its coverage start plus the required and allocated
                        // minutes, both cast to int.
                        itemNew.Weeks.Add(new WeeklyRestWeek() { WeekStart = (lornerex.NorvaBex.API.Interface.SmallTime)itemData.GetWeekCoverageBegin().Encode(), RequiredMinutes = (int)itemData.GetWeekRestDetectable(), AssignedMinutes = (int)itemData.GetAllocationInterval()});
                    }
                }
                ret.WeeklyRestsInternal.Items.Add(itemNew);
            }
            foreach (bbDriverWeeklyRestCompensation item in r.GetWeeklyRestCompensations().Items)
            {
                lornerex.NorvaBex.API.Interface.WeeklyRestCompensation itemNew = new WeeklyRestCompensation();
                itemNew.Time = (lornerex.NorvaBex.API.Interface.SmallTime)item.TimeBegin;
                itemNew.Deadline = (lornerex.NorvaBex.API.Interface.SmallTime)item.TimeEnd;
                // The compensation's Time value is reported as the required minutes, and its begin
                // and end become Time and Deadline.
                itemNew.RequiredMinutes = (int)item.Time;
                itemNew.Compensated = item.IsCompensated();
                foreach (lornerex.NorvaBex.Mishmash.bbDriverActivity part in item.Intervals)
                {
                    itemNew.Placements.Add(new SmallTimeInterval(part.IntervalBegin, part.IntervalEnd));
                }
                ret.RestCompensationsInternal.Items.Add(itemNew);
            }
            foreach (bbDriverAetrDay item in r.GetAETRDays())
            {
                // The criterion end is kept inside the day; otherwise the day's end is used.
                DateTime criterionEnd = item.GetIntervalEndCriterion();
                DateTime endSt = item.GetIntervalEnd();
                // For example, if the day begins at hour 6 and the recorded end is hour 4, or the
                // recorded end lies after the criterion end, endSt is replaced by the criterion
                // end.
                if (endSt < item.GetIntervalBegin() || endSt > criterionEnd) endSt = criterionEnd;
                lornerex.NorvaBex.API.Interface.AetrDayInterval itemNew = new AetrDayInterval((lornerex.NorvaBex.API.Interface.SmallTime)item.GetIntervalBegin(), (lornerex.NorvaBex.API.Interface.SmallTime)endSt, (lornerex.NorvaBex.API.Interface.SmallTime)criterionEnd);
                ret.AetrDaysInternal.Items.Add(itemNew);
            }
            foreach (lornerex.NorvaBex.Mishmash.bbDriverActivity item in r.GetSafetyRests().GetIntervals())
            {
                ret.SafetyRestsInternal.Add(item.IntervalBegin, item.IntervalEnd);
            }
            // Crew periods are read from the shared input and not from r, so every converted
            // regulation evaluation receives the same crew intervals.
            foreach (lornerex.NorvaBex.Mishmash.bbDriverActivity item in input.GetCrewPeriods().GetIntervals())
            {
                ret.CrewPeriodsInternal.Add(item.IntervalBegin, item.IntervalEnd);
            }
            foreach (lornerex.NorvaBex.Mishmash.bbDriverActivity item in r.GetNightPeriods().GetIntervals())
            {
                ret.NightPeriodsInternal.Add(item.IntervalBegin, item.IntervalEnd);
            }
            foreach (bbCoreMessage item in r.GetMessages())
            {
                ret.Messages.Add(ConvertMessage(item));
            }
            ret.PeriodName = ret.Identity;
            // Each message's TimePeriod is set to the evaluation identity, linking it back to the
            // regulation result it came from.
            ret.Messages.ForEach(message => message.TimePeriod = ret.PeriodName);
            return ret;
        }

        /// <summary>
        /// The window starts one year before the evaluation time and ends 28 days before it. The
        /// end moves later to the latest documented end, and both bounds are then narrowed to the
        /// employment dates. Undocumented time is what the documented periods and driver documents
        /// leave uncovered inside that window.
        /// </summary>
        private void ComputeUndocumentedPeriods(
            lornerex.NorvaBex.API.Interface.Driver driver,
            lornerex.NorvaBex.API.Interface.DriverDataSource source,
            lornerex.NorvaBex.API.Interface.DriverEvaluation evaluation)
        {
            DateTime timeBegin = evaluation.Time.AddYears(-1);
            DateTime timeEnd = evaluation.Time.AddDays(-28);
            foreach (lornerex.NorvaBex.API.Interface.SmallTimeInterval interval in source.DocumentedPeriodsInternal.Items)
            {
                // For example, if the latest documented period ends 10 days before the evaluation
                // time, the window end moves from 28 days back to 10 days back.
                if ((DateTime)interval.TimeEnd > timeEnd) timeEnd = (DateTime)interval.TimeEnd;
            }
            lornerex.NorvaBex.API.Interface.DriverCompanyInformation company = driver.CompanyInformation;
            if (company.EmploymentStartDate.HasValue)
            {
                if (company.EmploymentStartDate.Value > timeBegin) timeBegin = company.EmploymentStartDate.Value;
            }
            if (company.EmploymentEndDate.HasValue)
            {
                if (company.EmploymentEndDate.Value < timeEnd) timeEnd = company.EmploymentEndDate.Value;
            }
            // If the employment dates close the window (for example, employment ended before the
            // window start), an empty interval set is stored so that later readers never see null.
            if (timeEnd <= timeBegin)
            {
                evaluation.UndocumentedPeriodsInternal = new lornerex.NorvaBex.API.Interface.SmallTimeIntervals();
                return;
            }
            // The set is created with the window bounds. All documented periods and every driver
            // document are then added, and Inversion yields the uncovered remainder that is
            // stored.
            lornerex.NorvaBex.API.Interface.SmallTimeIntervals documented = new lornerex.NorvaBex.API.Interface.SmallTimeIntervals((lornerex.NorvaBex.API.Interface.SmallTime)timeBegin, (lornerex.NorvaBex.API.Interface.SmallTime)timeEnd);
            foreach (lornerex.NorvaBex.API.Interface.SmallTimeInterval interval in source.DocumentedPeriodsInternal.Items)
            {
                documented.Add(interval.TimeBegin, interval.TimeEnd);
            }
            foreach (lornerex.NorvaBex.API.Interface.DriverDocument document in driver.Documents)
            {
                documented.Add((lornerex.NorvaBex.API.Interface.SmallTime)document.TimeBegin, (lornerex.NorvaBex.API.Interface.SmallTime)document.TimeEnd);
            }
            evaluation.UndocumentedPeriodsInternal = documented.Inversion();
        }

        /// <summary>
        /// Moves the end of the undocumented range forward to the employment end when that end lies
        /// later. It then either stretches a matching weekly-rest message or adds a new
        /// undocumented message, and marks the message as open-ended.
        /// </summary>
        internal void ExtendUndocumentedPeriods(lornerex.NorvaBex.API.Interface.Driver driver, lornerex.NorvaBex.API.Interface.DriverEvaluation evaluation)
        {
            lornerex.NorvaBex.API.Interface.SmallTimeIntervals periods = evaluation.UndocumentedPeriodsInternal;
            // Does nothing when there are no stored periods or their range is empty or reversed.
            if (periods == null || (DateTime)periods.TimeEnd <= (DateTime)periods.TimeBegin) return;
            DateTime employmentEnd = bbTimeTools.GetDateTime(driver.CompanyInformation.EmploymentEndDate);
            DateTime periodsEnd = (DateTime)periods.TimeEnd;
            // No change is made when employment ends on or before the current end of the range.
            if (employmentEnd <= periodsEnd) return;
            periods.TimeEnd = (lornerex.NorvaBex.API.Interface.SmallTime)employmentEnd;
            // The range end moves first, then the gap from the old end to the employment end is
            // added as undocumented time.
            periods.Add((lornerex.NorvaBex.API.Interface.SmallTime)periodsEnd, (lornerex.NorvaBex.API.Interface.SmallTime)employmentEnd);

            lornerex.NorvaBex.API.Interface.Message message = null;
            lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation first = null;
            // Searches all regulation evaluations for the WeeklyRest message that ends last, and
            // remembers the first evaluation as the place to attach a new message.
            foreach (lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation regulationEvaluation in evaluation.RegulationEvaluations)
            {
                if (first == null) first = regulationEvaluation;
                foreach (lornerex.NorvaBex.API.Interface.Message item in regulationEvaluation.Messages)
                {
                    if (item.Class == lornerex.NorvaBex.API.Interface.MessageClass.WeeklyRest)
                    {
                        if (message == null || item.TimeEnd > message.TimeEnd) message = item;
                    }
                }
            }
            // A weekly-rest message that ends at or near the old range end, within
            // bbTimeTools.Tolerance, is stretched to the employment end. Otherwise a new
            // undocumented message covering the added gap is created.
            if (message != null && message.TimeEnd >= periodsEnd - bbTimeTools.Tolerance)
            {
                message.TimeEnd = employmentEnd;
            }
            else
            {
                // With no regulation evaluations, the range stays extended but no message is
                // added.
                if (first == null) return;
                bbCoreMessageUndocumented coreMessage = new bbCoreMessageUndocumented();
                coreMessage.SetTimeBegin(periodsEnd);
                coreMessage.SetTimeEnd(employmentEnd);
                message = ConvertMessage(coreMessage);
                first.Messages.Add(message);
            }
            // The identity ends in "-open" instead of an end day, and IsDynamic together with the
            // context identity marks the message as running on to the employment end.
            message.Identity = message.MessageID + " " + message.TimeBegin.ToString("dd.MM.yyyy") + "-open";
            message.IsDynamic = true;
            message.REF_Context = new lornerex.NorvaBex.API.Interface.MessageContext() { Identity = message.Identity };
        }

        /// <summary>
        /// Evaluation state is added to, never reset: every call appends one converted entry to
        /// RegulationEvaluations for each engine result, and undocumented periods are recomputed
        /// and replaced at the start.
        /// </summary>
        public void Evaluate(
            lornerex.NorvaBex.API.Interface.Driver driver,
            lornerex.NorvaBex.API.Interface.DriverDataSource source,
            lornerex.NorvaBex.API.Interface.DriverEvaluation evaluation,
            List<lornerex.NorvaBex.API.Interface.DriverRegulation> regulations)
        {
            ComputeUndocumentedPeriods(driver, source, evaluation);
            lornerex.NorvaBex.Mishmash.bbDriverEvaluation input = ConvertDriverEvaluationInput(driver, source, evaluation, regulations);
            lornerex.NorvaBex.API.Interface.DriverCompanyInformation company = driver.CompanyInformation;
            // A missing employment date widens to the extreme DateTime value, so no message is
            // removed on that side.
            DateTime employmentStart = company.EmploymentStartDate ?? DateTime.MinValue;
            DateTime employmentEnd = company.EmploymentEndDate ?? DateTime.MaxValue;
            foreach (bbDriverRegulationEvaluation regulationEvaluation in input.GetRegulationEvaluations())
            {
                lornerex.NorvaBex.API.Interface.DriverRegulationEvaluation converted = ConvertDriverRegulationEvaluation(input, regulationEvaluation);
                // A message is dropped if it ends on or before the employment start or begins on
                // or after the employment end; touching a boundary counts as outside. For example,
                // a message ending exactly at the employment start is removed.
                converted.Messages.RemoveAll(message => message.TimeEnd <= employmentStart || message.TimeBegin >= employmentEnd);
                evaluation.RegulationEvaluations.Add(converted);
            }
        }

        /// <summary>
        /// Carries request flags into GetFileInfo and parsed objects back out. Card is set only
        /// when GetCard is true and the file is a Gen1 card, and Vehicle is set only when
        /// GetVehicle is true and the file is a vehicle file, so the caller reads these after the
        /// call returns.
        /// </summary>
        internal class GetState
        {
            public bool GetDetailedInformations;
            public bool GetCard;
            public bool GetVehicle;
            public lornerex.NorvaBex.Cards.bbCardFileGen1 Card;
            public lornerex.NorvaBex.Mishmash.bbVehicleFile Vehicle;
        }
    }
}
