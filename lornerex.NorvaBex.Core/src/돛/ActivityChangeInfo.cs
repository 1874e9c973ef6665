/*
 * Decodes one two-byte activity change into slot, card status, crew card status, activity kind and
 * a time of day, and renders it as text. 덷 reads the bytes, keeps the raw Value and derives the
 * enum fields, the driving flag and Time. Time is taken from DayStart, which the constructor sets
 * from the given day. ActivityChangeInfoList sets OutOfOrder and ResetToMidnight, and ToString
 * reports them. The detailed flag, fixed at construction, chooses between a column layout and a
 * one-line summary, and CompareTo orders changes by Time and then SequenceNumber.
 */
using System;
using System.Text;

namespace 돛 {
  /// <summary>
  /// Coded activity change of a day
  /// </summary>
  class ActivityChangeInfo : global::덷.StreamRecord, IComparable {
    /// <summary>
    /// Coded activity change value
    /// </summary>
		public ushort Value;
    private const ushort SlotMask = 0x8000;
    private const ushort CardMask = 0x4000;
    private const ushort CrewMask = 0x2000;
    private const ushort ActivityMask = 0x1800;
    private const ushort MinutesMask = 0x07FF;
    /// <summary>
    /// Fixed at construction; when true, ToString uses the padded column layout of DetailedString.
    /// </summary>
    private readonly bool detailed;

    /// <summary>
    /// Breaks ties between changes with equal Time in CompareTo, and is printed in both text
    /// layouts.
    /// </summary>
    public long SequenceNumber;
    public bool OutOfOrder;
    public bool ResetToMidnight;
    public global::돎.ActivitySlot Slot;

    public global::돎.ActivityCardStatus CardStatus;
    public global::돎.ActivityCardStatus CrewCardStatus;

    public bool SingleDriving;

    public global::돎.ActivityKind Activity;

    /// <summary>
    /// Activity Change Time
    /// </summary>
    public DateTime Time;

    /// <summary>
    /// Bit layout of Value: bit 15 is slot, 14 card, 13 crew, 12 and 11 activity, and 10 to 0
    /// minutes. For example, 0x883C gives slot 1, card 0, crew 0, activity 1 and 60 minutes.
    /// </summary>
    public int SlotBit => (Value & 0x8000) >> 15;

    public int CardBit => (Value & 0x4000) >> 14;

    public int CrewBit => (Value & 0x2000) >> 13;

    public int ActivityBits => (Value & 0x1800) >> 11;

    public int Minutes => Value & 0x07FF;

    public bool Detailed => detailed;

    public string SlotText => (Slot switch
          {
            global::돎.ActivitySlot.덷 => (string)global::덷.돖.뎓, global::돎.ActivitySlot.돎 => (string)global::덷.돖.뎚,
            _ => d.hb.뎓뎑()
          });

    /// <summary>
    /// The activity name is shown only when CrewCardStatus is not global::돎.ActivityCardStatus.돛; in that case a fixed text
    /// stands in for it.
    /// </summary>
    public string ActivityText => ((CrewCardStatus != global::돎.ActivityCardStatus.돛) ? (Activity switch
                {
                  global::돎.ActivityKind.돛 => (string)global::덷.돖.돇,
                  global::돎.ActivityKind.덷 => (string)global::덷.돖.kb,
                  global::돎.ActivityKind.돇 => (string)global::덷.돖.뎜,
                  global::돎.ActivityKind.돎 => (string)global::덷.돖.돛,
                  _ => d.hb.뎓돃()
                }) : d.hb.돛돩());

    /// <summary>
    /// Names the combined status held in CrewCardStatus, which folds the card and crew bits
    /// together, not CardStatus.
    /// </summary>
    public string CardStatusText => (CrewCardStatus switch
          {
            global::돎.ActivityCardStatus.덷 => (string)global::덷.돖.돀, global::돎.ActivityCardStatus.돎 => (string)global::덷.돖.돏,
            global::돎.ActivityCardStatus.돛 => (string)global::덷.돖.뎛, global::돎.ActivityCardStatus.돇 => (string)global::덷.돖.덳,
            _ => d.hb.뎓뎟()
          });

    public string DrivingStatusText => ((!SingleDriving) ? (string)(global::덷.돖.뎡) : (string)(global::덷.돖.뎙));

    /// <summary>
    /// Builds the column layout: raw value and formatted time first, then slot, activity, card
    /// status and driving status. Slot, card status and driving status are padded with dots to 16,
    /// 16 and 18 characters so rows line up. The raw bit fields and the sequence number come last.
    /// </summary>
    private string DetailedString()
    {
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.Append($"{(global::덷.RecordStreamHelper.덷(Value))}{d.hb.돎덮()}{Time.ToString(d.hb.뎓돡())}{d.hb.뎓돆()}");
      stringBuilder.Append(SlotText.PadRight(16, '.'));
      stringBuilder.Append(d.hb.뎓돆());
      stringBuilder.Append(ActivityText);
      stringBuilder.Append(d.hb.뎓돆());
      stringBuilder.Append(CardStatusText.PadRight(16, '.'));
      stringBuilder.Append(d.hb.뎓돆());
      stringBuilder.Append(DrivingStatusText.PadRight(18, '.'));
      stringBuilder.Append(d.hb.뎓돆());
      stringBuilder.Append($"{d.hb.뎚뎘()}{SlotBit}{d.hb.뎓뎰()}{CardBit}{d.hb.뎓뎃()}{CrewBit}{d.hb.뎓돋()}{ActivityBits}{d.hb.뎓뎄()}{SequenceNumber}");
      return stringBuilder.ToString();
    }

    /// <summary>
    /// The summary adds an activity name only for the four known kinds, then one slot text, the
    /// matching card and crew card texts and the driving status. After those come the sequence
    /// number, a marker for each ordering flag that is set, and the raw bit fields with Minutes.
    /// </summary>
    public override string ToString() => (Detailed ? DetailedString() : $"{(global::덷.RecordStreamHelper.덷(Value))}{d.hb.돎덮()}{Time.ToString()}"
      + ((Activity == global::돎.ActivityKind.덷) ? $"{d.hb.돎덮()}{(string)(global::덷.돖.kb)}{d.hb.돎덮()}" : "")
      + ((Activity == global::돎.ActivityKind.돎) ? $"{d.hb.돎덮()}{(string)(global::덷.돖.돛)}{d.hb.돎덮()}" : "")
      + ((Activity == global::돎.ActivityKind.돛) ? $"{d.hb.돎덮()}{(string)(global::덷.돖.돇)}{d.hb.돎덮()}" : "")
      + ((Activity == global::돎.ActivityKind.돇) ? $"{d.hb.돎덮()}{(string)(global::덷.돖.뎜)}{d.hb.돎덮()}" : "")
      + ((Slot == global::돎.ActivitySlot.덷) ? $"{d.hb.돎덮()}{(string)(global::덷.돖.뎓)}{d.hb.돛돡()}" : $"{d.hb.돎덮()}{(string)(global::덷.돖.뎚)}{d.hb.돛돡()}")
      + ((CardStatus == global::돎.ActivityCardStatus.덷) ? $"{(string)(global::덷.돖.돀)}{d.hb.뎚덶()}" : "")
      + ((CardStatus == global::돎.ActivityCardStatus.돎) ? $"{(string)(global::덷.돖.돏)}{d.hb.뎚덶()}" : "")
      + ((CardStatus == global::돎.ActivityCardStatus.돛) ? $"{(string)(global::덷.돖.뎛)}{d.hb.뎚덶()}" : "")
      + ((CardStatus == global::돎.ActivityCardStatus.돇) ? $"{(string)(global::덷.돖.덳)}{d.hb.뎚덶()}" : "")
      + ((CrewCardStatus == global::돎.ActivityCardStatus.덷) ? $"{(string)(global::덷.돖.돀)}{d.hb.뎓돗()}" : "")
      + ((CrewCardStatus == global::돎.ActivityCardStatus.돎) ? $"{(string)(global::덷.돖.돏)}{d.hb.뎓돗()}" : "")
      + ((CrewCardStatus == global::돎.ActivityCardStatus.돛) ? $"{(string)(global::덷.돖.뎛)}{d.hb.뎓돗()}" : "")
      + ((CrewCardStatus == global::돎.ActivityCardStatus.돇) ? $"{(string)(global::덷.돖.덳)}{d.hb.뎓돗()}" : "")
      + ((!SingleDriving) ? $"{(string)(global::덷.돖.뎡)}{d.hb.돛돡()}" : $"{(string)(global::덷.돖.뎙)}{d.hb.돛돡()}")
      + $"{d.hb.뎚덶()}{SequenceNumber}{d.hb.뎡돥()}"
      + (OutOfOrder ? $"{d.hb.뎓덮()}" : "")
      + (ResetToMidnight ? $"{d.hb.뎓돐()}" : "")
      + $"{d.hb.뎓덻()}{SlotBit}{d.hb.뎓돫()}{CardBit}{d.hb.뎓돟()}{CrewBit}{d.hb.덵덷()}{ActivityBits}{d.hb.덵돎()}{Minutes}");

    public override void 덷(System.IO.Stream stream, int size = 0)
    {
      // Bytes arrive high first. The flags and activity are taken from the high byte and give the
      // same values as the bit properties on Value.
      global::덷.RecordStreamHelper.덷(stream, out byte high);
      global::덷.RecordStreamHelper.덷(stream, out byte low);
      Value = (ushort)(high * 256 + low);
      bool slotSet = (high & 0x80) > 0;
      bool cardSet = (high & 0x40) > 0;
      bool crewSet = (high & 0x20) > 0;
      byte activity = (byte)((high & 0x18) >> 3);
      ushort minutes = (ushort)(Value & 0x7FF);
      Slot = (slotSet ? global::돎.ActivitySlot.돎 : global::돎.ActivitySlot.덷);
      CardStatus = (cardSet ? global::돎.ActivityCardStatus.돎 : global::돎.ActivityCardStatus.덷);
      // When the crew bit is clear, this copies the card status. When it is set, the result is 돛
      // without the card bit and 돇 with it; for example, high byte 0x60 gives 돇.
      CrewCardStatus = (crewSet switch
      {
        false when !cardSet => global::돎.ActivityCardStatus.덷,
        false when cardSet => global::돎.ActivityCardStatus.돎,
        true when !cardSet => global::돎.ActivityCardStatus.돛,
        _ => global::돎.ActivityCardStatus.돇,
      });
      SingleDriving = !crewSet;
      // Two bits yield only 0 to 3, so the four arms cover every value; high byte 0x88 gives (0x08
      // >> 3) = 1, which is 돎.
      Activity = activity switch
      {
        0 => global::돎.ActivityKind.덷,
        1 => global::돎.ActivityKind.돎,
        2 => global::돎.ActivityKind.돛,
        3 => global::돎.ActivityKind.돇,
        _ => Activity,
      };
      // Minutes can reach 2047, so values of 1440 or more give a Time on the following day. For
      // example, 60 minutes gives 01:00 on the day of DayStart.
      Time = DayStart.AddMinutes(Convert.ToDouble(minutes));
    }

    /// <summary>
    /// Start of the recorded day
    /// </summary>
    public DateTime DayStart = DateTime.MinValue;

    /// <summary>
    /// Uses DateTime.MinValue as the day and selects the one-line summary layout.
    /// </summary>
    public ActivityChangeInfo() : this(DateTime.MinValue, false)
    {
    }

    public ActivityChangeInfo(DateTime day, bool detailed)
    {
      DayStart = lornerex.App.Tools.bbDateTime.StartOfTheDay(day);
      this.detailed = detailed;
    }

    /// <summary>
    /// ActivityKind.덷 and any other value fall to the default symbol.
    /// </summary>
    public string ActivitySymbol => (Activity switch
    {
      global::돎.ActivityKind.돎 => d.hb.돋(),
      global::돎.ActivityKind.돛 => d.hb.돗(),
      global::돎.ActivityKind.돇 => d.hb.돫(),
      _ => d.hb.돐(),
    });

    public string SlotSymbol => (Slot == global::돎.ActivitySlot.덷) ? d.hb.돛돔() : d.hb.돛뎖();

    public bool CardCrewInserted => CardStatus == global::돎.ActivityCardStatus.돇;

    public bool CrewCardCrewInserted => CrewCardStatus == global::돎.ActivityCardStatus.돇;

    public bool CardInserted => CardStatus == global::돎.ActivityCardStatus.돎;

    /// <summary>The slot: 0 driver, 1 co-driver.</summary>
    public int wm => SlotBit;

    /// <summary>The card bit: set when no card was inserted.</summary>
    public bool wp => CardBit == 1;

    public global::돎.ActivityKind wq => Activity;

    public DateTime wr => Time;

    /// <summary>Whether the driving status is crew.</summary>
    public bool 돒() => !SingleDriving;

    public bool CrewCardInserted => CrewCardStatus == global::돎.ActivityCardStatus.돎;

    public bool CrewCardNotInserted => CrewCardStatus == global::돎.ActivityCardStatus.돛;

    /// <summary>
    /// Orders by Time and breaks ties with SequenceNumber. An argument that is not an
    /// ActivityChangeInfo makes the as-cast yield null, and the member access then throws
    /// NullReferenceException.
    /// </summary>
    public int CompareTo(object obj)
    {
      int num = Time.CompareTo((obj as ActivityChangeInfo).Time);
      return (num != 0) ? num : SequenceNumber.CompareTo((obj as ActivityChangeInfo).SequenceNumber);
    }
  }
}
