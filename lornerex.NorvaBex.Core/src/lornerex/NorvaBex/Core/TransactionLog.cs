/*
 * Holds one log entry: an id, event, record and change times, raw state, mode and action codes, a
 * note, an owner, a mark flag and an optional range. StateText, ModeText and ActionText compare
 * the raw codes against fixed values in a set order and return the matching shared text. Each
 * returns a Part, which is converted to string on every read. ActionKind maps the same action
 * codes, in the same order, to global::돛.ActionKind values. One constructor builds a full entry
 * and the other a range-only entry; Clone copies every member.
 */
using System;

using Part = lornerex.App.Localization.bbLoc;

namespace lornerex.NorvaBex.Core {
 /// <summary>
 /// Log entry with raw state, mode and action codes. The Loc* fields map those codes to localized
 /// display texts.
 /// </summary>
 internal class TransactionLog
 {
  /// <summary>
  /// Part is an alias for bbLoc. Every Loc field is public, static and not readonly, so assigning
  /// one replaces that text for all entries at once.
  /// </summary>
  static public Part LocMode1 = new Part
                             (
                              d.hb.뎚뎆(),
                              d.hb.뎚뎭(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );
  /// <summary>
  /// The order of declaration does not follow the code mapping. StateText alone decides which code
  /// yields which field.
  /// </summary>
  static public Part LocState4 = new Part
                             (
                              d.hb.뎚뎿(),
                              d.hb.뎚돞(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocMode2 = new Part
                             (
                              d.hb.뎚돪(),
                              d.hb.뎚덼(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocState1 = new Part
                             (
                              d.hb.뎚덱(),
                              d.hb.뎚뎎(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocState3 = new Part
                             (
                              d.hb.뎚뎋(),
                              d.hb.뎚돥(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocState2 = new Part
                             (
                              d.hb.뎚돉(),
                              d.hb.뎚돑(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  /// <summary>
  /// Shared fallback text for unknown states and unknown modes.
  /// </summary>
  static public Part LocUnknown = new Part
                             (
                              d.hb.뎚돈(),
                              d.hb.뎚뎦(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocAction1 = new Part
                             (
                              d.hb.뎚돩(),
                 d.hb.뎚돚(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocAction2 = new Part
                             (
                              d.hb.뎚돦(),
                              d.hb.뎚뎼(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocAction3 = new Part
                             (
                              d.hb.뎚동(),
                              d.hb.뎚뎤(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocAction4 = new Part
                             (
                              d.hb.뎚뎩(),
                              d.hb.뎚돓(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  static public Part LocAction5 = new Part
                             (
                              d.hb.뎚도(),
                              d.hb.뎚뎪(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  /// <summary>
  /// This is built with the same second argument as LocUnknown but its own first argument, so it is
  /// a separate object from the state and mode fallback.
  /// </summary>
  static public Part LocActionUnknown = new Part
                             (
                              d.hb.뎚덺(),
                              d.hb.뎚뎦(),
                              lornerex.App.Localization.bbLocalizationPriority.Prim
                             );

  /// <summary>
  /// Only action starts from a d.hb call; state, mode and note start as string.Empty.
  /// </summary>
  private string state = string.Empty;
  private string mode = string.Empty;
  private string action = d.hb.뎚뎜();
  private string note = string.Empty;
  /// <summary>
  /// Owner and Marked are public fields rather than properties. Clone copies them along with
  /// everything else.
  /// </summary>
  public string Owner = string.Empty;
  public bool Marked;
  /// <summary>
  /// Both range bounds default to MinValue, so an entry built by the full constructor has an empty
  /// range at MinValue.
  /// </summary>
  private DateTime rangeStart = DateTime.MinValue;
  private DateTime rangeEnd = DateTime.MinValue;

  /// <summary>
  /// changeTime is the fourth parameter but is assigned last. Every argument passes through a
  /// setter that stores it as given, null included.
  /// </summary>
  public TransactionLog(long id, DateTime eventTime, DateTime recordTime, DateTime changeTime, string state, string mode, string action, string note)
  {
   this.Id = id;
   this.EventTime = eventTime;
   this.RecordTime = recordTime;
   this.State = state;
   this.Mode = mode;
   this.Action = action;
   this.Note = note;
   this.ChangeTime = changeTime;
  }

  /// <summary>
  /// Range-only entry. Id and the event, record and change times keep their defaults.
  /// </summary>
  public TransactionLog(string owner, DateTime rangeStart, DateTime rangeEnd)
  {
   // The owner is stored without a check, so it may be null.
   this.Owner = owner;
   this.RangeStart = rangeStart;
   this.RangeEnd = rangeEnd;
  }

  
  /// <summary>
  /// Shallow copy. The strings and times are immutable, so nothing is shared in a way that can
  /// change.
  /// </summary>
  public TransactionLog Clone()
  {
    // MemberwiseClone returns an object of the runtime type, so the as cast succeeds, and a
    // subclass instance yields a subclass copy.
    return this.MemberwiseClone() as TransactionLog; 
  }

  private long id;

  public long Id
  {
    get
    {
      return id;
    }
    set
    {
      id = value;
    }
  }

  private DateTime eventTime;

  public DateTime EventTime
  {
    get
    {
      return eventTime;
    }
    set
    {
      eventTime = value;
    }
  }

  private DateTime recordTime;

  public DateTime RecordTime
  {
    get
    {
      return recordTime;
    }
    set
    {
      recordTime = value;
    }
  }

  private DateTime changeTime;

  public DateTime ChangeTime
  {
    get
    {
      return changeTime;
    }
    set
    {
      changeTime = value;
    }
  }

  /// <summary>
  /// Codes that match none of the four known states yield LocUnknown rather than null.
  /// </summary>
  public string StateText
  {
    // The checks run in order and the first match wins. A null State matches none of them and
    // returns LocUnknown.
    get
    {
      if (this.State == d.hb.돐())
        return LocState1;
      if (this.State == d.hb.돋())
        return LocState2;
      if (this.State == d.hb.돗())
        return LocState3;
      if (this.State == d.hb.돫())
        return LocState4;
      return LocUnknown;
    }
  }

  public string State
  {
    get
    {
      return this.state;
    }
    set
    {
      this.state = value;
    }
  }

  public string ModeText
  {
    get
    {
      // This reads the mode field directly rather than through Mode. Every code other than the two
      // known ones, null included, gives LocUnknown.
      if (mode == d.hb.돛돖())
        return LocMode1;
      if (mode == d.hb.돛뎘())
        return LocMode2;
      return LocUnknown;
    }
  }

  public string Mode
  {
    get
    {
      return this.mode;
    }
    set
    {
      this.mode = value;
    }
  }

  public string Action
  {
    get
    {
      return this.action;
    }
    set
    {
      this.action = value;
    }
  }

  /// <summary>
  /// The code order must match ActionText, so the kind and the text of an action stay consistent.
  /// </summary>
  public global::돛.ActionKind ActionKind
  {
    // A code matched by none of the five tests yields the final value. The first test uses the
    // same d.hb call as the second mode check in ModeText, so one code can be both a known mode
    // and a known action.
    get
    {
      if (action == d.hb.돛뎘())
        return global::돛.ActionKind.돎;
      if (action == d.hb.돎돋())
        return global::돛.ActionKind.돛;
      if (action == d.hb.뎚뎮())
        return global::돛.ActionKind.돇;
      if (action == d.hb.돛뎖())
        return global::돛.ActionKind.돖;
      if (action == d.hb.돛뎆())
        return global::돛.ActionKind.뎜;
      return global::돛.ActionKind.덷;
    }
  }

  /// <summary>
  /// Any unrecognized action code falls back to LocActionUnknown.
  /// </summary>
  public string ActionText
  {
    // This tests the same five codes in the same order as ActionKind. For example, the code that
    // gives the second kind gives LocAction2, so a new code must be added to both.
    get
    {
      if (action == d.hb.돛뎘())
        return LocAction1;
      if (action == d.hb.돎돋())
        return LocAction2;
      if (action == d.hb.뎚뎮())
        return LocAction3;
      if (action == d.hb.돛뎖())
        return LocAction4;
      if (action == d.hb.돛뎆())
        return LocAction5;
      return LocActionUnknown;
    }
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

  /// <summary>
  /// RangeStart and RangeEnd are stored without any check that the start comes before the end.
  /// </summary>
  public DateTime RangeStart
  {
    get
    {
      return this.rangeStart;
    }
    set
    {
      this.rangeStart = value;
    }
  }

  public DateTime RangeEnd
  {
    get
    {
      return this.rangeEnd;
    }
    set
    {
      this.rangeEnd = value;
    }
  }
 }
}
