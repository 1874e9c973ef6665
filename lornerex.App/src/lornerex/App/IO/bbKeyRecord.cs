/*
 * Pairs a string key with its bbKeyValue, and ToString shows the key with the value's type tag.
 */
namespace lornerex.App.IO {

	using System;

	public class bbKeyRecord {
		public string Key { get; }
		public bbKeyValue Value { get; }
		public override string ToString() {
			return $"{Key} : {Value.Type}";
		}
		public bbKeyRecord(string key, bbKeyValue value) {
			this.Key = key;
			this.Value = value;
		}
	}
}
