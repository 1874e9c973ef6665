using System;
using System.Xml.Serialization;

namespace lornerex.NorvaBex.Tools
{
	//=========================================================================================================
	// Attributes to the Debug Treez for names etc (using ShowObject / bbTreezObserver)
	//=========================================================================================================
	public class bbTreezNodeAttribute : Attribute
	{
		/// <summary>
		/// These fields are set only by the constructor, so an attribute read through reflection
		/// never changes.
		/// </summary>
		readonly string name;
		readonly bool showvalue;
		readonly string valueSeparator;
		readonly string valueTreezName;

		/// <summary>the name displayed in Treez</summary>
		public string Name => name;

		/// <summary>true: the value of the variable is added as node below the label</summary>
		public bool ShowValue => showvalue;

		/// <summary>Separator between node name and value</summary>
		public string ValueSeparator => valueSeparator;

		/// <summary>if != null, the value of the variable is added as READ-ONLY node below the label</summary>
		public string ValueTreezName => valueTreezName;

		/// <summary>
		/// Default values are compiled into each place the attribute is used, so changing them here
		/// needs those places recompiled. By default the value is shown after " = " and no
		/// read-only value node is added.
		/// </summary>
		public bbTreezNodeAttribute(string name, bool showvalue=true, string valueSeparator = " = ", string valueTreezName = null)
		{ this.name = name; this.showvalue = showvalue; this.valueSeparator = valueSeparator; this.valueTreezName = valueTreezName; }
	}

	/// <summary>
	/// Neither attribute declares AttributeUsage, so each may mark any target, but only once per
	/// target.
	/// </summary>
	public class bbTreezNameAttribute : Attribute
	{
		readonly string name;
		public string Name => name;
		public bbTreezNameAttribute(string name)
		{ this.name = name; }
	}
}
