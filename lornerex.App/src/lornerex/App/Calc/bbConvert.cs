/*
 * Converts values to a fixed set of target types (string, Int16, Int32, Int64, float, double,
 * DateTime, bool) and converts between pixels, millimetres, inches and angles. ConvertValue is the
 * entry point. It sends null to ConvertNull and the empty string to ConvertEmptyString, whose
 * results depend on the flags of a ConvertValueParams instance. Everything else goes through
 * System.Convert in that instance's culture. Any failure inside ConvertValue is rethrown as a
 * plain Exception whose message names the source type, the target type and the value. The
 * invariant helpers build a fresh parameter set with InvariantCulture and default flags.
 */
using System;

namespace lornerex.App.Calc
{
    public static class bbConvert
    {
        /// <summary>
        /// Options for one conversion. By default null is allowed, null and empty input map to zero
        /// or DateTime.MinValue, and a null string stays null.
        /// </summary>
        public class ConvertValueParams
        {
            /// <summary>
            /// CurrentCulture is read when each instance is created, not when a conversion runs, so
            /// a culture change afterwards does not reach existing instances.
            /// </summary>
            private System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            /// <summary>
            /// When false, ConvertNull throws for every target type, string and bool included,
            /// before any other flag is looked at.
            /// </summary>
            private bool enableNull = true;
            /// <summary>
            /// Only affects string targets: null becomes string.Empty instead of staying null.
            /// </summary>
            private bool nullToEmptyString = false;
            /// <summary>
            /// Shared by Int16, Int32, Int64, float and double; EmptyToZero plays the same role for
            /// empty strings.
            /// </summary>
            private bool nullToZero = true;
            private bool emptyToZero = true;
            private bool nullToMinDateTime = true;
            private bool emptyToMinDateTime = true;

            public System.Globalization.CultureInfo Culture
            {
                get
                {
                    return this.culture;
                }
                set
                {
                    this.culture = value;
                }
            }

            public bool EnableNull
            {
                get
                {
                    return this.enableNull;
                }
                set
                {
                    this.enableNull = value;
                }
            }
            public bool NullToEmptyString
            {
                get
                {
                    return this.nullToEmptyString;
                }
                set
                {
                    this.nullToEmptyString = value;
                }
            }

            public bool NullToZero
            {
                get
                {
                    return this.nullToZero;
                }
                set
                {
                    this.nullToZero = value;
                }
            }

            public bool EmptyToZero
            {
                get
                {
                    return this.emptyToZero;
                }
                set
                {
                    this.emptyToZero = value;
                }
            }

            public bool NullToMinDateTime
            {
                get
                {
                    return this.nullToMinDateTime;
                }
                set
                {
                    this.nullToMinDateTime = value;
                }
            }

            public bool EmptyToMinDateTime
            {
                get
                {
                    return this.emptyToMinDateTime;
                }
                set
                {
                    this.emptyToMinDateTime = value;
                }
            }
        }

        /// <summary>
        /// Compares by reference first, then by IComparable.CompareTo for objects of exactly the
        /// same runtime type. Two nulls give true through the reference check, and null_null_result
        /// is returned only when exactly one side is null. Different types never match, so int 1
        /// and long 1 give false. Distinct objects that are not IComparable also give false, even
        /// if Equals would say true.
        /// </summary>
        public static bool SameValue(object o1, object o2, bool null_null_result = false)
        {
            if (o1 == o2)
            {
                return true;
            }
            if (o1 == null || o2 == null)
            {
                return null_null_result;
            }

            if (o1.GetType() != o2.GetType())
            {
                return false;
            }

            IComparable comp1 = o1 as IComparable;
            if (comp1 != null)
            {
                return comp1.CompareTo(o2) == 0;
            }

            return false;
        }


        /// <summary>
        /// There are 25.4 millimetres per inch: pixels divided by dpi gives inches, and inches
        /// times 25.4 gives millimetres. For example, 96 px at 96 dpi gives 25.4 mm.
        /// </summary>
        public static double PXtoMMbyDPI(double pix, double dpi)
        {
            return ((pix * 25.4) / dpi);
        }

        /// <summary>
        /// Inverse of PXtoMMbyDPI, rounded by Math.Round's default midpoint-to-even rule before the
        /// cast. For example, 10 mm at 300 dpi is 118.11 px and returns 118.
        /// </summary>
        public static int MMtoPXbyDPI(double mm, double dpi)
        {
            return Convert.ToInt32((Math.Round(mm * (dpi / 25.4))));
        }

        /// <summary>
        /// 25.4f is a float literal widened to double, so this helper and the two inch helpers
        /// below use the float nearest to 25.4 rather than the double 25.4 of the pixel methods;
        /// results can differ in the last digits.
        /// </summary>
        public static double DPItoDPMM(double DPI)
        {
            return DPI / 25.4f;
        }

        public static double MMtoInch(double mm)
        {
            return mm / 25.4f;
        }

        public static double InchToMM(double inch)
        {
            return inch * 25.4f;
        }

        /// <summary>
        /// 180 degrees gives Math.PI, and RadToDegree below applies the inverse formula.
        /// </summary>
        public static double DegreeToRad(double degree)
        {
            return degree / 180 * Math.PI;
        }

        public static double RadToDegree(double rad)
        {
            return rad / Math.PI * 180;
        }

        /// <summary>
        /// Produces the value that a null input stands for in the target type. Strings follow
        /// NullToEmptyString, the five numeric types share NullToZero, DateTime uses
        /// NullToMinDateTime, and bool gives false with no flag. Each zero is boxed as its exact
        /// type, a short for Int16 and a float for float, so callers can unbox to the target type
        /// directly. Types outside this list throw.
        /// </summary>
        public static object ConvertNull(Type destType, ConvertValueParams prms)
        {
            if (!prms.EnableNull)
            {
                throw new Exception("Value cannot be null !");
            }

            if (destType == typeof(string))
            {
                if (prms.NullToEmptyString)
                {
                    return string.Empty;
                }
                else
                {
                    return null;
                }
            }
            else if (destType == typeof(Int16))
            {
                if (prms.NullToZero)
                {
                    return Convert.ToInt16(0);
                }
                else
                {
                    throw new Exception("Int16 value cannot be null !");
                }
            }
            else if (destType == typeof(Int32))
            {
                if (prms.NullToZero)
                {
                    return Convert.ToInt32(0);
                }
                else
                {
                    throw new Exception("Int32 value cannot be null !");
                }
            }
            else if (destType == typeof(Int64))
            {
                if (prms.NullToZero)
                {
                    return Convert.ToInt64(0);
                }
                else
                {
                    throw new Exception("Int64 value cannot be null !");
                }
            }
            else if (destType == typeof(float))
            {
                if (prms.NullToZero)
                {
                    return Convert.ToSingle(0);
                }
                else
                {
                    throw new Exception("Float value cannot be null !");
                }
            }
            else if (destType == typeof(double))
            {
                if (prms.NullToZero)
                {
                    return Convert.ToDouble(0);
                }
                else
                {
                    throw new Exception("Double value cannot be null !");
                }
            }
            else if (destType == typeof(DateTime))
            {
                if (prms.NullToMinDateTime)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    throw new Exception("DateTime value cannot be null !");
                }
            }
            else if (destType == typeof(bool))
            {
                return false;
            }
            else
            {
                throw new Exception("Unknown dest Type - " + destType.ToString());
            }
        }

        /// <summary>
        /// Counterpart of ConvertNull for the empty string; EnableNull is not consulted here. A
        /// string target always gets string.Empty and a bool target always gets false. Numeric
        /// targets depend on EmptyToZero and DateTime on EmptyToMinDateTime; when the flag is off,
        /// an exception is thrown.
        /// </summary>
        public static object ConvertEmptyString(Type destType, ConvertValueParams prms)
        {
            if (destType == typeof(string))
            {
                return String.Empty;
            }
            else if (destType == typeof(Int16))
            {
                if (prms.EmptyToZero)
                {
                    return Convert.ToInt16(0);
                }
                else
                {
                    throw new Exception("Int16 value cannot be empty !");
                }
            }
            else if (destType == typeof(Int32))
            {
                if (prms.EmptyToZero)
                {
                    return Convert.ToInt32(0);
                }
                else
                {
                    throw new Exception("Int32 value cannot be empty !");
                }
            }
            else if (destType == typeof(Int64))
            {
                if (prms.EmptyToZero)
                {
                    return Convert.ToInt64(0);
                }
                else
                {
                    throw new Exception("Int64 value cannot be empty !");
                }
            }
            else if (destType == typeof(float))
            {
                if (prms.EmptyToZero)
                {
                    return Convert.ToSingle(0);
                }
                else
                {
                    throw new Exception("Float value cannot be empty !");
                }
            }
            else if (destType == typeof(double))
            {
                if (prms.EmptyToZero)
                {
                    return Convert.ToDouble(0);
                }
                else
                {
                    throw new Exception("Double value cannot be empty !");
                }
            }
            else if (destType == typeof(DateTime))
            {
                if (prms.EmptyToMinDateTime)
                {
                    return DateTime.MinValue;
                }
                else
                {
                    throw new Exception("DateTime value cannot be empty !");
                }
            }
            else if (destType == typeof(bool))
            {
                return false;
            }
            else
            {
                throw new Exception("Unknown dest Type - " + destType.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the exact target Type, so nullable types such as int? and types such as
        /// decimal fall through to the unknown-type exception.
        /// </summary>
        public static object ConvertValue(Type destType, object value, ConvertValueParams prms)
        {
            try
            {
                if (value == null)
                {
                    return ConvertNull(destType, prms);
                }
                // Only the exact empty string takes this path. A string of one space goes on to
                // System.Convert, which fails to parse it as a number.
                if (value is string && (string)value == "")
                {
                    return ConvertEmptyString(destType, prms);
                }

                // Culture is passed as the format provider, so 1.5 becomes "1,5" under a culture
                // with a comma decimal separator and "1.5" under InvariantCulture.
                if (destType == typeof(string))
                {
                    return Convert.ToString(value, prms.Culture);
                }
                else if (destType == typeof(Int16))
                {
                    return Convert.ToInt16(value, prms.Culture);
                }
                else if (destType == typeof(Int32))
                {
                    return Convert.ToInt32(value, prms.Culture);
                }
                else if (destType == typeof(Int64))
                {
                    return Convert.ToInt64(value, prms.Culture);
                }
                else if (destType == typeof(float))
                {
                    return Convert.ToSingle(value, prms.Culture);
                }
                else if (destType == typeof(double))
                {
                    return Convert.ToDouble(value, prms.Culture);
                }
                else if (destType == typeof(DateTime))
                {
                    return Convert.ToDateTime(value, prms.Culture);
                }
                else if (destType == typeof(bool))
                {
                    // Strings are lower-cased in the current culture and matched against a fixed
                    // list of true words. Every other string, including "false", "no" and
                    // unrecognised text, yields false rather than an error. Non-string values go
                    // to Convert.ToBoolean, where the number 0 is false and any other number is
                    // true.
                    string valueStr = value as string;
                    if (valueStr != null)
                    {
                        var valLow = valueStr.ToLower();
                        if (valLow == "y" || valLow == "yes" || valLow == "a" || valLow == "1" || valLow == "on" || valLow == "true")
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return Convert.ToBoolean(value, prms.Culture);
                    }
                }
                else
                {
                    throw new Exception("Unknown dest Type - " + destType.ToString());
                }
            }
            catch (Exception ex)
            {
                // Every exception from the try block is replaced by a new Exception carrying only
                // the original message text, including those thrown deliberately by ConvertNull,
                // ConvertEmptyString and the unknown-type branch. The original is not attached as
                // InnerException, so callers cannot catch FormatException or OverflowException by
                // type.
                string valueStr = value?.ToString() ?? "NULL";
                string valueType = value != null ? value.GetType().ToString() : "NULL";
                throw new Exception("bbConvert.ConvertValue - Error converting '" + valueType + "' to '" + destType.ToString() + "' value '" + valueStr + "' - " + ex.Message);
            }
        }

        /// <summary>
        /// Null returns null here because the default NullToEmptyString is false.
        /// </summary>
        public static string ToStringInvariant(object value)
        {
            return (string)bbConvert.ConvertValue(typeof(string), value, new ConvertValueParams() { Culture = System.Globalization.CultureInfo.InvariantCulture });
        }
        /// <summary>
        /// Because the default flags are used, empty input becomes zero for numbers,
        /// DateTime.MinValue for dates and false for bool.
        /// </summary>
        public static object FromStringInvariant(Type destType, string value)
        {
            return bbConvert.ConvertValue(destType, value, new ConvertValueParams() { Culture = System.Globalization.CultureInfo.InvariantCulture });
        }
        /// <summary>
        /// The cast unboxes, so T must be exactly one of the supported types; for any other T,
        /// ConvertValue has already thrown.
        /// </summary>
        public static T FromStringInvariant<T>(string value)
        {
            // конвертим в тот тип, который объявлен для элемента
            object ret = bbConvert.ConvertValue(typeof(T), value, new ConvertValueParams() { Culture = System.Globalization.CultureInfo.InvariantCulture });
            return (T)ret;
        }

    }
}
