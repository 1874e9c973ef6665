/*
 * A time window with a kind, a key, a description text and handled and enabled flags. The
 * constructor passes both ends through bbDateTime.StartOfTheMinute before storing them. Clone
 * rebuilds the object through that constructor, so the copy's Handled and Enabled flags take their
 * field defaults (false and true) rather than the source's values.
 */
using System;

using lornerex.App.Tools;


namespace lornerex.NorvaBex.Core {
 internal class Guard {
  public enum GuardType
  {
   Undefined,
   Point,
   Range,
   Daily,
   Weekly,
   Monthly,
   Permanent,
  };
  private DateTime startTime = DateTime.MinValue;
  private DateTime endTime = DateTime.MinValue;
  private Guard.GuardType guardType;
  private string key = d.hb.돏();
  private string text = string.Empty;
  private bool handled = false;
  private bool enabled = true;

  public DateTime Start
  {
   get
   {
    return startTime;
   }
   set
   {
    startTime = value;
   }
  }

  public DateTime End
  {
   get
   {
    return endTime;
   }
   set
   {
    endTime = value;
   }
  }

  public Guard.GuardType Type
  {
   get
   {
   return guardType;
  }
   set
   {
    guardType = value;
   }
  }

  public string Key
  {
   get
   {
    return key;
   }
   set
   {
    key = value;
   }
  }

  public string Text
  {
   get
   {
    return text;
   }
   set
   {
    text = value;
   }
  }
  public bool Handled
  {
   get
   {
    return this.handled;
   }
   set
   {
    this.handled = value;
   }
  }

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

  public Guard(DateTime from, DateTime to, Guard.GuardType kind, string code, string description)
  {
   this.Start = bbDateTime.StartOfTheMinute(from);
   this.End = bbDateTime.StartOfTheMinute(to);
   // When a Point guard's two ends come out of StartOfTheMinute as the same value, End is moved
   // one minute past Start. This keeps the window from having zero width.
   if((kind == Guard.GuardType.Point) && (this.Start == this.End))
    this.End = this.Start.AddMinutes(1);
   this.Type = kind;
   this.Text = description;
   this.Key = code;
  }

  public Guard Clone()
  {
   return new Guard(startTime, endTime, guardType, key, text);
  }
 }
}
