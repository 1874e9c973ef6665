/*
 * Abstract base for a finding over a time span. A subclass supplies severity, category, section,
 * subsection, message and title, and the base composes display strings from them. Text renders
 * Message with the Parameters list through GetText and appends the linked Period's description
 * when one is set. Heading, SectionMessage and FullText then prefix a title or section text.
 * Percent is filled by SetDeviation or set directly, and PercentText formats it. Severity alone
 * drives the IsNotice, IsWarning, IsError and IsHighlighted flags.
 */
using System;
using System.Collections.Generic;

using lornerex.App.Localization;
using lornerex.NorvaBex.API.Localization;


namespace lornerex.NorvaBex.Core {
 /// <summary>
 /// Abstract finding over a span. It sorts by end time, latest first.
 /// </summary>
 internal abstract class PeriodPart: System.IComparable
 {
  /// <summary>
  /// The numeric values do not follow rank: Notice is 3 and Critical 4, both above Error at 2. The
  /// Is* properties therefore test each value by equality rather than by comparing numbers.
  /// </summary>
  public enum PartSeverity
  {
   None = 0,
   Warning = 1,
   Error = 2,
   Notice = 3,
   Critical = 4
  };

  public enum PartCategory
  {
   None,
   Primary,
   Secondary,
   Tertiary,
   Other
  }

  public enum PartType
  {
   None = 0,
   Type1 = 1,
   Type2 = 2,
   Type3 = 3,
   Type4 = 4,
   Type5 = 5,
   Type6 = 6,
   Type7 = 7,
   Type8 = 8,
   Type9 = 9,
   Type10 = 10,
   Type11 = 11,
   Type12 = 12,
   Type13 = 13,
   Type14 = 14,
   Type15 = 15
  }

  /// <summary>
  /// A single static instance shared by every part, created when the type is first used.
  /// </summary>
  static public bbLoc LocGeneral = new bbLoc
                              (
                               d.hb.뎚뎻(),
                               d.hb.뎚뎀(),
                               bbLocalizationPriority.Sec
                              );

  /// <summary>
  /// Optional. Text appends its Description only when this is non-null.
  /// </summary>
  public Period Period;
  /// <summary>
  /// From and To default to the widest DateTime range, so an unset part runs from MinValue to
  /// MaxValue. DurationMinutes on such a part is about 5.26 billion minutes.
  /// </summary>
  private DateTime from = DateTime.MinValue;
  private DateTime to = DateTime.MaxValue;
  /// <summary>
  /// -1 means no deviation has been set, and PercentText then returns the empty text.
  /// </summary>
  private int percent = -1;
  public global::돛.GtaList Data = new global::돛.GtaList();
  /// <summary>
  /// Exposed by Parameters and filled in place by callers. GetText hands the same list to Message,
  /// in the order the entries were added.
  /// </summary>
  private readonly List<bbLocParam> parameters = new List<bbLocParam>();

  private string note = d.hb.돏();
  /// <summary>
  /// Read and written only through Parent. Nothing else in the base uses it.
  /// </summary>
  PeriodPart parent;

  private bool isChecked;
  private bool confirmed;
  private System.Int64 id;
  private bool enabled = true;

  public abstract PartSeverity Severity { get; }

  public abstract PartCategory Category { get; }

  public abstract string Section { get; }

  public abstract string SubSection { get; }

  public abstract bbLoc Message { get; }

  /// <summary>
  /// Computed on each read from the abstract Message, so it follows whatever the subclass returns.
  /// </summary>
  public string MessageCode
  {
   get
   {
    return 
    locMessages.CodeOf
           (this.Message);
   }
  }

  /// <summary>
  /// Subclasses that do not override this report None.
  /// </summary>
  public virtual PartType Kind
  {
   get
   {
    return PeriodPart.PartType.None;
   }
  }

  public abstract string Title { get; }

  public virtual string SectionVariant
  {
   get
   {
    return d.hb.돏();
   }
  }

  public virtual bool IsSpecial
  {
   get
   {
    return false;
   }
  }

  public PeriodPart Parent
  {
   get
   {
    return this.parent;
   }
   set
   {
    this.parent = value;
   }
  }

  public bool Checked
  {
   get
   {
    return this.isChecked;
   }
   set
   {
    this.isChecked = value;
   }
  }

  public bool Confirmed
  {
   get
   {
    return this.confirmed;
   }
   set
   {
    this.confirmed = value;
   }
  }

  /// <summary>
  /// These defaults cover the whole DateTime range and are independent of From and To.
  /// </summary>
  public virtual DateTime ValidFrom
  {
   get
   {
    return DateTime.MinValue;
   }
  }

  public virtual DateTime ValidTo
  {
   get
   {
    return DateTime.MaxValue;
   }
  }

  public abstract string Description { get; }

  public DateTime From
  {
   get
   {
    return this.from;
   }
   set
   {
    this.from = value;
   }
  }

  public DateTime To
  {
   get
   {
    return this.to;
   }
   set
   {
    this.to = value;
   }
  }

  /// <summary>
  /// Nothing enforces that From precedes To, so the result is negative when To is earlier. For
  /// example, From 08:00 and To 09:30 gives 90.
  /// </summary>
  public double DurationMinutes
  {
   get
   {
    return 
    (this.To - this.From).TotalMinutes;
   }
  }

  public int Percent
  {
   get
   {
    return this.percent;
   }
   set
   {
    this.percent = value;
   }
  }

  /// <summary>
  /// A new span is built on each read from the current From and To values. Changing them later does
  /// not alter a span already obtained.
  /// </summary>
  public 돎.Span Range
  {
   get
   {
    return 
    new 돎.Span(this.From, this.To);
   }
  }

  public List
  <bbLocParam> Parameters
  {
   get
   {
    return this.parameters;
   }
  }

  /// <summary>
  /// The culture argument, null by default, is passed straight to Message.GetText along with the
  /// parameter list.
  /// </summary>
  public string GetText(string culture = null)
  {
   return 
   this.Message.GetText
          (culture, this.Parameters);
  }

  public string Note
  {
   get
   {
    return this.note;
   }
   set
   {
    this.note = value;
   }
  }

  public virtual string ShortDescription
  {
   get
   {
    return Description;
   }
  }

  /// <summary>
  /// The section loses some text, and the section and subsection are each padded to two digits. For
  /// example "3" becomes "03".
  /// </summary>
  public virtual string SectionCode
  {
   get
   {
    // PadLeft only adds zeros. A section that is already two or more characters long after the
    // replacement is left as it is, so 12 stays 12 and 123 stays 123.
    string section = 
    this.Section.Replace
           (d.hb.뎚뎂(), d.hb.돏()).PadLeft(2, '0');
    // The subsection is padded without any replacement.
    string subSection = 
    this.SubSection.PadLeft(2, '0');
    return 
    d.hb.돛뎖()
                      + section + d.hb.뎚돨() + subSection;
   }
  }

  /// <summary>
  /// This differs from SectionText only in the last argument to LocalizeSection: true here and
  /// false there.
  /// </summary>
  public virtual string SectionLongText
  {
   get
   {
    return 
    locMessages.LocalizeSection
                (this.Section, this.SubSection, this.SectionVariant, true);
   }
  }

  public virtual string SectionText
  {
   get
   {
    return 
    locMessages.LocalizeSection
                (this.Section, this.SubSection, this.SectionVariant, false);
   }
  }

  /// <summary>
  /// Heading, SectionMessage and FullText join two parts with the same separator call.
  /// SectionMessage starts from SectionText, while FullText starts from Heading and so also carries
  /// the title.
  /// </summary>
  public virtual string Heading
  {
   get
   {
    return 
    this.Title
                      + d.hb.돛돡()
                      + this.SectionText;
   }
  }

  /// <summary>
  /// Text is virtual and is read by SectionMessage, FullText and, through them, ToString. An
  /// override therefore changes every composed string.
  /// </summary>
  public virtual string Text
  {
   get
   {
    string text = this.GetText();
    if(this.Period != null)
     text = text + d.hb.뎚돂() + this.Period.Description;
    return text;
   }
  }

  public virtual string SectionMessage
  {
   get
   {
    return 
    this.SectionText
                      + d.hb.돛돡() + this.Text;
   }
  }

  public virtual string FullText
  {
   get
   {
    return 
    this.Heading
                      + d.hb.돛돡() + this.Text;
   }
  }

  /// <summary>
  /// DisplayText calls this, so overriding either FullText or ToString also changes DisplayText.
  /// </summary>
  public override string ToString()
  {
   return this.FullText;
  }

  /// <summary>
  /// Both Hint and Remark are null in the base class, so callers must handle null unless a subclass
  /// overrides them.
  /// </summary>
  public virtual string Hint {get{return null; }}

  public virtual string Remark { get { return null; } }

  public virtual string DisplayText
  {
   get
   {
    return ToString();
   }
  }

  public string PercentText
  {
   get
   {
    if(this.percent == -1)
     return d.hb.돏();
    // Any value other than -1 is formatted, including other negative values. For example, 13 gives
    // 13 followed by a suffix.
    return 
    this.percent.ToString()
                      + d.hb.뎚덾();
   }
  }

  /// <summary>
  /// True by default. The base class never reads it.
  /// </summary>
  public bool Enabled
  {
   get
   {
    return this.enabled;
   }
   set
   {
    this.enabled = value;
   }
  }

  public System.Int64 Id
  {
   get
   {
    return this.id;
   }
   set
   {
    this.id = value;
   }
  }

  /// <summary>
  /// None counts as a notice. Notice and Critical are both highlighted.
  /// </summary>
  public bool IsNotice
  {
   get
   {
    return this.Severity == PeriodPart.PartSeverity.None
              || this.Severity == PeriodPart.PartSeverity.Notice;
   }
  }

  public bool IsWarning
  {
   get
   {
    return this.Severity == PeriodPart.PartSeverity.Warning;
   }
  }

  public bool IsError
  {
   get
   {
    return this.Severity == PeriodPart.PartSeverity.Error
              || this.Severity
            == PeriodPart.PartSeverity.Critical;
   }
  }

  /// <summary>
  /// Critical counts as both error and highlighted, while Warning and Error are never highlighted.
  /// </summary>
  public bool IsHighlighted
  {
   get
   {
    return this.Severity == PeriodPart.PartSeverity.Critical
              || this.Severity == PeriodPart.PartSeverity.Notice;
   }
  }

  /// <summary>
  /// The deviation is relative to expected and rounded half-up. For example, expected 80 and actual
  /// 90 gives 10/0.8 = 12.5, so 13. An expected value of 0 leaves the percent unchanged.
  /// </summary>
  public void SetDeviation(double expected, double actual)
  {
   // Returning here keeps whatever percent was there before, including -1.
   if(expected == 0)
    return;
   double onePercent = expected / 100;
   double difference;
   // This takes the absolute difference, so expected 80 with actual 70 also gives 12.5 and then
   // 13, the same as actual 90.
   if(actual > expected)
    difference = actual - expected;
   else
    difference = expected - actual;
   // When expected is positive the quotient is never negative, so adding 0.5 before truncating to
   // int rounds to the nearest whole percent.
   this.percent = (int)((difference / onePercent) + 0.5);
  }

  /// <summary>
  /// Descending order by To. A non-PeriodPart argument causes a null dereference.
  /// </summary>
  public int CompareTo(object obj)
  {
   PeriodPart other = obj as PeriodPart;
   return -this.To.CompareTo(other.To);
  }
 }
}
