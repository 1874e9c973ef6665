/*
 * Provides time-stamped markers with a code and text, and a list that finds a marker near a given
 * time. A marker's display text combines its text with a label chosen by the fixed suffix its code
 * ends with. The label goes after or before the text depending on the code's prefix. Markers order
 * by Time.
 */
namespace 돛
{
    using System;
    using System.Collections.Generic;

    internal class Marker : IComparable<Marker>
    {
        public DateTime Time = DateTime.MinValue;
        public string Code = d.hb.돏();
        public string Text = d.hb.돛뎪();
        public string Extra = d.hb.돏();

        public Marker(DateTime time, string code, string text, string extra)
        {
            Time = time;
            Text = text;
            Code = code;
            Extra = extra;
        }

        public Marker Clone()
        {
            return new Marker(Time, Code, Text, Extra);
        }

        public bool HasFirstPrefix => Code.StartsWith(d.hb.돛뎛());

        public bool HasSecondPrefix => Code.StartsWith(d.hb.돛뎴());

        public bool HasFirstSuffix => Code.EndsWith(d.hb.돛뎖());

        public bool HasSecondSuffix => Code.EndsWith(d.hb.돛뎹());

        public bool HasThirdSuffix => Code.EndsWith(d.hb.돛덱());

        /// <summary>
        /// Checks the second suffix before the first, so a code ending with both gets the second
        /// suffix's label. With no match, the result is the same string Code and Extra default to.
        /// </summary>
        public string SuffixLabel
        {
            get
            {
                if (this.HasSecondSuffix) { return d.hb.뎚뎧(); }
                else if (this.HasFirstSuffix) { return d.hb.돀덳(); }
                else if (this.HasThirdSuffix) { return d.hb.뎚뎐(); }
                return d.hb.돏();
            }
        }

        public string DisplayText
        {
            get
            {
                // A code ending with the first suffix shows Text alone in either branch. Otherwise
                // the label follows Text for codes with the first prefix and precedes it for all
                // others.
                if (this.HasFirstPrefix)
                {
                    if (this.HasFirstSuffix)
                    {
                        return Text;
                    }
                    else
                    {
                        return Text + d.hb.뎚돁() + this.SuffixLabel;
                    }
                }
                else
                {
                    if (this.HasFirstSuffix)
                    {
                        return Text;
                    }
                    else
                    {
                        return this.SuffixLabel + d.hb.뎚돁() + Text;
                    }
                }
            }
        }

        public int CompareTo(Marker? other)
        {
            return Time.CompareTo(other.Time);
        }
    }

    internal class MarkerList : List<Marker>
    {
        /// <summary>
        /// Returns the last marker in list order that lies strictly less than maxMinutes away, not
        /// the closest one. For example, with markers at 10:00 and 11:00, a time of 10:50 and 60
        /// minutes, both qualify and the 11:00 marker is returned. Returns null if none qualifies.
        /// </summary>
        public Marker FindNear(DateTime time, int maxMinutes)
        {
            Marker found = null;
            foreach (Marker marker in this)
            {
                if (Math.Abs((time - marker.Time).TotalMinutes) < maxMinutes)
                {
                    found = marker;
                }
            }
            return found;
        }
    }
}
