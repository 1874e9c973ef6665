/*
 * Holds one value tagged with a bbKeyType, plus an optional blob position and length, and returns
 * it through accessors that check the tag before casting. Each As* property throws a descriptive
 * exception when the tag does not match, and the short aliases such as AsInt forward to the sized
 * accessors. For CD_NULL, AsString and AsBytes return null, while the numeric accessors throw on a
 * null raw value before looking at the tag. The generic As<T> instead converts loosely through
 * Convert and ignores the tag except for null and enum.
 */
namespace lornerex.App.IO {

    using System;

    public class bbKeyValue {
        /// <summary>
        /// The constructor stores the tag and value as given without checking that they agree, so a
        /// mismatch shows up only when an accessor unboxes.
        /// </summary>
        private readonly bbKeyType type;
        private readonly object rawValue;

        public bbKeyType Type => this.type;
        public object RawValue => this.rawValue;
        /// <summary>
        /// Both stay -1 when the constructor is not given a blob location.
        /// </summary>
        public long BlobPosition { get; }
        public int BlobLength { get; }

        public bbKeyValue(bbKeyType type, object value, long blobPosition = -1, int blobLength = -1) {
            this.type = type;
            this.rawValue = value;
            this.BlobPosition = blobPosition;
            this.BlobLength = blobLength;
        }

        /// <summary>
        /// Accepts any of the three string tags and returns the raw value's ToString, or null for
        /// CD_NULL or a null raw value.
        /// </summary>
        public string AsString {
            get {
                if (type == bbKeyType.CD_NULL) return null;
                if (type != bbKeyType.CD_STRING_8 && type != bbKeyType.CD_STRING_16 && type != bbKeyType.CD_STRING_32) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to string !");
                }
                if (this.rawValue == null)
                    return null;
                return this.rawValue.ToString();
            }
        }

        /// <summary>
        /// The null check comes before the tag check, so a null value tagged CD_BYTE still throws
        /// the null message.
        /// </summary>
        public byte AsByte {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to byte");
                if (this.type != bbKeyType.CD_BYTE) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to byte !");
                }
                // Unboxing needs the exact boxed type: a boxed int tagged CD_BYTE would throw
                // InvalidCastException here. The same holds for every typed accessor below.
                return (byte)this.rawValue;
            }
        }

        public short AsInt16 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Int16");
                if (this.type != bbKeyType.CD_INT16) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Int16 !");
                }
                return (short)this.rawValue;
            }
        }

        /// <summary>
        /// Alias with no checks of its own; AsUShort, AsInt, AsUInt, AsLong, AsULong and AsFloat
        /// work the same way.
        /// </summary>
        public short AsShort => this.AsInt16;

        public ushort AsUInt16 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to UInt16");
                if (this.type != bbKeyType.CD_UINT16) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to UInt16 !");
                }
                return (ushort)this.rawValue;
            }
        }

        public ushort AsUShort => this.AsUInt16;

        public int AsInt32 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Int32");
                if (this.type != bbKeyType.CD_INT32) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Int32 !");
                }
                return (int)this.rawValue;
            }
        }

        public int AsInt => this.AsInt32;

        public uint AsUInt32 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to UInt32");
                if (this.type != bbKeyType.CD_UINT32) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to UInt32 !");
                }
                return (uint)this.rawValue;
            }
        }
        public uint AsUInt => this.AsUInt32;

        public long AsInt64 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Int64");
                if (this.type != bbKeyType.CD_INT64) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Int64 !");
                }
                return (long)this.rawValue;
            }
        }

        public long AsLong => this.AsInt64;

        public ulong AsUInt64 {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to UInt64");
                if (this.type != bbKeyType.CD_UINT64) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to UInt64 !");
                }
                return (ulong)this.rawValue;
            }
        }
        public ulong AsULong => this.AsUInt64;

        public float AsSingle {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Single");
                if (this.type != bbKeyType.CD_SINGLE) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Single !");
                }
                return (float)this.rawValue;
            }
        }

        public float AsFloat => this.AsSingle;

        public double AsDouble {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Double");
                if (this.type != bbKeyType.CD_DOUBLE) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Double !");
                }
                return (double)this.rawValue;
            }
        }

        public bool AsBool {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to Boolean");
                if (this.type != bbKeyType.CD_BOOL) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to Boolean !");
                }
                return (bool)this.rawValue;
            }
        }

        /// <summary>
        /// The raw value must be a boxed Int32, not an enum instance, for this unboxing to succeed.
        /// </summary>
        public int AsEnum {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to enum");
                if (this.type != bbKeyType.CD_ENUM) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to enum(int32) !");
                }
                return (int)this.rawValue;
            }
        }

        public DateTime AsDateTime {
            get {
                if (this.rawValue == null)
                    throw new System.Exception("Cannot convert from null to DateTime");
                if (this.type != bbKeyType.CD_DATETIME) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to DateTime !");
                }
                return (DateTime)this.rawValue;
            }
        }

        /// <summary>
        /// Returns the stored array reference itself, so changes made by the caller are visible
        /// through this value.
        /// </summary>
        public byte[] AsBytes {
            get {
                if (this.Type == bbKeyType.CD_NULL)
                    return null;
                if (this.type != bbKeyType.CD_BYTES) {
                    throw new System.Exception("Cannot convert from type : " + this.type.ToString() + " to byte[] !");
                }
                return (byte[])this.rawValue;
            }
        }

        /// <summary>
        /// Ignores the tag except for two cases, so any stored IConvertible can be turned into any
        /// type Convert supports.
        /// </summary>
        public T As<T>() {
            var valueType = typeof(T);
            // Gives 0 for numeric T and null for reference T.
            if (Type == bbKeyType.CD_NULL) return default(T);
            // Converts to Int32 and boxes it, so the final cast succeeds only when T can unbox an
            // Int32, for example int or object.
            if (Type == bbKeyType.CD_ENUM) return (T)(object)Convert.ToInt32(rawValue);
            // Example: a raw short 5 with T = int gives 5, while a raw int 300 with T = byte makes
            // Convert throw OverflowException.
            return (T)Convert.ChangeType(rawValue, valueType);
        }
    }
}
