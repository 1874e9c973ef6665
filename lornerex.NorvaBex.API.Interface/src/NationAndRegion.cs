/*
 * Maps the Nation enum to short nation codes and to two-letter codes and back, and keeps a
 * timeline of nation and region records keyed by MediumTime. The reverse two-letter lookup is
 * built from the forward dictionary when the type initializes, so both directions read from one
 * table. NationsAndRegions stores one record per moment and sorts them on demand. It sums the time
 * spent in each nation within a range by treating each record as lasting until the next one. It
 * round-trips its dictionary through a binary layout tagged "NATREGS", and ToBytes and FromBytes
 * must read and write the same layout.
 */
namespace lornerex.NorvaBex.API.Interface;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#region helpers for Nation

public static class NationExtensions
{
    /// <summary>
    /// Undefined gives "-" and any value not listed gives "???". These codes differ from the
    /// two-letter map below for many nations, for example Germany is "D" here and "DE" there.
    /// </summary>
    public static string ToTachoCode(this Nation nation)
    {
        switch (nation)
        {
            case Nation.Undefined: return "-";
            case Nation.Austria: return "A";
            case Nation.Albania: return "AL";
            case Nation.Andorra: return "AND";
            case Nation.Armenia: return "ARM";
            case Nation.Azerbaijan: return "AZ";
            case Nation.Belgium: return "B";
            case Nation.Bulgaria: return "BG";
            case Nation.BosniaAndHerzegovina: return "BIH";
            case Nation.Belarus: return "BY";
            case Nation.Switzerland: return "CH";
            case Nation.Cyprus: return "CY";
            case Nation.CzechRepublic: return "CZ";
            case Nation.Germany: return "D";
            case Nation.Denmark: return "DK";
            case Nation.Spain: return "E";
            case Nation.Estonia: return "EST";
            case Nation.France: return "F";
            case Nation.Finland: return "FIN";
            case Nation.Liechtenstein: return "FL";
            case Nation.FaroeIslands: return "FR";
            case Nation.UnitedKingdom: return "UK";
            case Nation.Georgia: return "GE";
            case Nation.Greece: return "GR";
            case Nation.Hungary: return "H";
            case Nation.Croatia: return "HR";
            case Nation.Italy: return "I";
            case Nation.Ireland: return "IRL";
            case Nation.Iceland: return "IS";
            case Nation.Kazakhstan: return "KZ";
            case Nation.Luxembourg: return "L";
            case Nation.Lithuania: return "LT";
            case Nation.Latvia: return "LV";
            case Nation.Malta: return "M";
            case Nation.Monaco: return "MC";
            case Nation.Moldova: return "MD";
            case Nation.NorthMacedonia: return "MK";
            case Nation.Norway: return "N";
            case Nation.Netherlands: return "NL";
            case Nation.Portugal: return "P";
            case Nation.Poland: return "PL";
            case Nation.Romania: return "RO";
            case Nation.SanMarino: return "RSM";
            case Nation.Russia: return "RUS";
            case Nation.Sweden: return "S";
            case Nation.Slovakia: return "SK";
            case Nation.Slovenia: return "SLO";
            case Nation.Turkmenistan: return "TM";
            case Nation.Turkey: return "TR";
            case Nation.Ukraine: return "UA";
            case Nation.Vatican: return "V";
            case Nation.Yugoslavia: return "YU";
            case Nation.Montenegro: return "MNE";
            case Nation.Serbia: return "SRB";
            case Nation.Uzbekistan: return "UZ";
            case Nation.Tajikistan: return "TJ";
            case Nation.Kyrgyzstan: return "KG";
            case Nation.SpecialFD: return "FD";
            case Nation.SpecialFE: return "FE";
            case Nation.SpecialFF: return "FF";
            default: return "???";
        }
    }

    /// <summary>
    /// Undefined is deliberately absent, so it falls through to "??" in ToAlpha2Code. Values must
    /// stay unique and upper-case, because the reverse map is built from them and lookups
    /// upper-case their input.
    /// </summary>
    private static readonly Dictionary<Nation, string> _nationToAlpha2Map = new()
    {
        { Nation.Austria, "AT" },
        { Nation.Albania, "AL" },
        { Nation.Andorra, "AD" },
        { Nation.Armenia, "AM" },
        { Nation.Azerbaijan, "AZ" },
        { Nation.Belgium, "BE" },
        { Nation.Bulgaria, "BG" },
        { Nation.BosniaAndHerzegovina, "BA" },
        { Nation.Belarus, "BY" },
        { Nation.Switzerland, "CH" },
        { Nation.Cyprus, "CY" },
        { Nation.CzechRepublic, "CZ" },
        { Nation.Germany, "DE" },
        { Nation.Denmark, "DK" },
        { Nation.Spain, "ES" },
        { Nation.Estonia, "EE" },
        { Nation.France, "FR" },
        { Nation.Finland, "FI" },
        { Nation.Liechtenstein, "LI" },
        { Nation.FaroeIslands, "FO" },
        { Nation.UnitedKingdom, "GB" },
        { Nation.Georgia, "GE" },
        { Nation.Greece, "GR" },
        { Nation.Hungary, "HU" },
        { Nation.Croatia, "HR" },
        { Nation.Italy, "IT" },
        { Nation.Ireland, "IE" },
        { Nation.Iceland, "IS" },
        { Nation.Kazakhstan, "KZ" },
        { Nation.Luxembourg, "LU" },
        { Nation.Lithuania, "LT" },
        { Nation.Latvia, "LV" },
        { Nation.Malta, "MT" },
        { Nation.Monaco, "MC" },
        { Nation.Moldova, "MD" },
        { Nation.NorthMacedonia, "MK" },
        { Nation.Norway, "NO" },
        { Nation.Netherlands, "NL" },
        { Nation.Portugal, "PT" },
        { Nation.Poland, "PL" },
        { Nation.Romania, "RO" },
        { Nation.SanMarino, "SM" },
        { Nation.Russia, "RU" },
        { Nation.Sweden, "SE" },
        { Nation.Slovakia, "SK" },
        { Nation.Slovenia, "SI" },
        { Nation.Turkmenistan, "TM" },
        { Nation.Turkey, "TR" },
        { Nation.Ukraine, "UA" },
        { Nation.Vatican, "VA" },
        { Nation.Yugoslavia, "YU" },
        { Nation.Montenegro, "ME" },
        { Nation.Serbia, "RS" },
        { Nation.Uzbekistan, "UZ" },
        { Nation.Tajikistan, "TJ" },
        { Nation.Kyrgyzstan, "KG" },
        { Nation.SpecialFD, "FD" },
        { Nation.SpecialFE, "FE" },
        { Nation.SpecialFF, "FF" },
    };

    /// <summary>
    /// Undefined and any nation without an entry both give "??", for example Germany gives "DE" and
    /// Undefined gives "??".
    /// </summary>
    public static string ToAlpha2Code(this Nation nation)
    {
        if (nation == Nation.Undefined)
        {
            return "??";
        }

        if (!_nationToAlpha2Map.TryGetValue(nation, out string alpha2Code))
        {
            return "??";
        }
        return alpha2Code;
    }

    /// <summary>
    /// This relies on textual order of static initializers: it must stay below _nationToAlpha2Map,
    /// which would otherwise still be null here. ToDictionary throws on a duplicate code, so a
    /// repeated value in the forward map fails type initialization.
    /// </summary>
    private static readonly Dictionary<string, Nation> _alpha2ToNationMap = _nationToAlpha2Map.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);

    /// <summary>
    /// Lookup ignores case because the input is upper-cased, so "de" gives Germany. Null, blank or
    /// unknown input gives Undefined, and padded input such as " DE" is not trimmed, so it misses
    /// the map.
    /// </summary>
    public static Nation FromAlpha2Code(string alpha2Code)
    {
        if (string.IsNullOrWhiteSpace(alpha2Code))
        {
            return Nation.Undefined;
        }

        if (!_alpha2ToNationMap.TryGetValue(alpha2Code.ToUpperInvariant(), out Nation nation))
        {
            return Nation.Undefined;
        }

        return nation;
    }

    /// <summary>
    /// Uses the same lookup as FromAlpha2Code but writes through the ref and reports success. On
    /// failure the caller's value is overwritten with Undefined rather than left as it was.
    /// </summary>
    public static bool LoadAlpha2Code(this ref Nation nation, string alpha2Code)
    {
        if (string.IsNullOrWhiteSpace(alpha2Code))
        {
            nation = Nation.Undefined;
            return false;
        }

        if (_alpha2ToNationMap.TryGetValue(alpha2Code.ToUpperInvariant(), out Nation parsedNation))
        {
            nation = parsedNation;
            return true;
        }

        nation = Nation.Undefined;
        return false;
    }
}

#endregion

#region Nation+Region

public class NationAndRegion
{
    public Nation Nation { get; set; } = Nation.Undefined;
    public Region Region { get; set; } = Region.Undefined;
    public NationAndRegionSource Source { get; set; } = NationAndRegionSource.UNDEFINED;
}

public class NationAndRegionItem
{
    public MediumTime Time { get; set; } // time from moment
    public NationAndRegion NationAndRegion { get; set; } = new NationAndRegion();
}

public class NationsAndRegions
{
    public Dictionary<MediumTime, NationAndRegion> Dictionary { get; set; } = [];

    public void Add(MediumTime time, NationAndRegion nationAndRegion)
    {
        // Assigning by index means a second record at the same moment replaces the first instead
        // of throwing.
        Dictionary[time] = nationAndRegion;
    }

    /// <summary>
    /// The items hold the same NationAndRegion instances as the dictionary, so changing one changes
    /// the stored record.
    /// </summary>
    public List<NationAndRegionItem> ToSortedList()
    {
        var result = new List<NationAndRegionItem>();

        foreach (var kvp in Dictionary.OrderBy(x => x.Key))
        {
            result.Add(new NationAndRegionItem
            {
                Time = kvp.Key,
                NationAndRegion = kvp.Value
            });
        }

        return result;
    }

    /// <summary>
    /// Each record lasts from its own time until the next record's time, and the last one lasts
    /// until timeEnd. Each span is clipped to the range. Example: Germany at 08:00, Austria at
    /// 10:00, range 09:00–11:00 gives Germany 1h (09:00–10:00) and Austria 1h (10:00–11:00).
    /// </summary>
    public Dictionary<Nation, TimeSpan> Sum(
     MediumTime timeBegin,
     MediumTime timeEnd)
    {
        var result = new Dictionary<Nation, TimeSpan>();

        // Sorting is required because the following item supplies each record's end.
        var items = ToSortedList();

        for (int i = 0; i < items.Count; i++)
        {
            var current = items[i];

            // An Undefined record adds no time, but it still ends the previous record's span,
            // because the end is taken from the next item whatever its nation.
            if (current.NationAndRegion.Nation == Nation.Undefined)
                continue;

            DateTime begin = current.Time;
            DateTime end = i < items.Count - 1
                ? (DateTime)items[i + 1].Time
                : (DateTime)timeEnd;

            // ořízni interval na zadaný rozsah
            if (begin < (DateTime)timeBegin)
                begin = timeBegin;

            if (end > (DateTime)timeEnd)
                end = timeEnd;

            // This skips spans wholly outside the range, for example a record after timeEnd, whose
            // clipped begin lies past its end.
            if (end <= begin)
                continue;

            var nation = current.NationAndRegion.Nation;

            // When the nation is not yet present, current_value stays TimeSpan.Zero, so the first
            // span starts the sum from zero.
            result.TryGetValue(nation, out var current_value);
            result[nation] = current_value + (end - begin);
        }

        return result;
    }

    public byte[] ToBytes()
    {
        using (var ms = new MemoryStream())
        {
            var serializer = new CollectionSerializer(new BinarySerializer(ms, true));

            // Each key is written as an Int32 of minutes followed by one byte of seconds. Each
            // value is written as three single bytes, so the enum values only survive the round
            // trip while they fit in 0–255. The tag and field order must match FromBytes.
            serializer.SerializeDictionary(
                Dictionary,

                "NATREGS",

                (s, key) =>
                {
                    s.WriteInt32(key.Minutes);
                    s.WriteByte(key.Seconds);
                },

                (s, value) =>
                {
                    s.WriteByte((byte)value.Nation);
                    s.WriteByte((byte)value.Region);
                    s.WriteByte((byte)value.Source);
                });

            return ms.ToArray();
        }
    }

    /// <summary>
    /// Null data gives an empty timeline. Otherwise the reads mirror ToBytes exactly: minutes,
    /// seconds, then nation, region and source.
    /// </summary>
    public static NationsAndRegions FromBytes(byte[] data)
    {
        if (data == null) return new NationsAndRegions();

        using (var ms = new MemoryStream(data))
        {
            var serializer = new CollectionSerializer(new BinarySerializer(ms, true));

            var result = serializer.DeserializeDictionary(
                "NATREGS",

                s => new MediumTime(s.ReadInt32(), s.ReadByte()),

                s => new NationAndRegion()
                {
                    Nation = (Nation)s.ReadByte(),
                    Region = (Region)s.ReadByte(),
                    Source = (NationAndRegionSource)s.ReadByte()
                });


            return new NationsAndRegions() { Dictionary = result };
        }
    }
}


#endregion
