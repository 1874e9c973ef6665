/*
 * A change point that also records when it was registered (RecordedAt, assigned only in a
 * constructor) and carries Modified and Locked flags. It offers navigation to the owner's first
 * and last parts and to neighbouring parts with a given code. Clone makes a shallow copy and
 * points it at a new owner list.
 */
using System;


namespace lornerex.NorvaBex.Core.Imp {
 internal class MacroDayIntervalPart: 돎.ChangePoint
 {
  public MacroDayIntervalPart Clone(MacroDayInterval owner)
  {
   MacroDayIntervalPart part = this.MemberwiseClone() as MacroDayIntervalPart;
   // MemberwiseClone copies chv from the source, so the copy is pointed at the new owner here.
   part.chv = owner;
   part.덷(base.돎().Clone() as string);
   return part;
  }

  private DateTime recordedAt = DateTime.MinValue;

  public DateTime RecordedAt
  {
   get
   {
    return this.recordedAt;
   }
  }

  private bool modified;

  public bool Modified
  {
   get
   {
    return modified;
   }
   set
   {
    modified = value;
   }
  }

  private bool locked;

  public bool Locked
  {
   get
   {
    return locked;
   }
   set
   {
    locked = value;
   }
  }

  public MacroDayIntervalPart(MacroDayInterval owner, DateTime start, DateTime recordedAt, string code): base(owner, start, code)
  {
   this.recordedAt = recordedAt;
  }

  /// <summary>
  /// RecordedAt stays DateTime.MinValue here. Any later Register call without keepExisting
  /// therefore overwrites this part.
  /// </summary>
  public MacroDayIntervalPart(MacroDayInterval owner): base(owner, DateTime.MinValue, string.Empty)
  {
  }

  public override string ToString()
  {
   return base.덷().ToString() + d.hb.돈() + base.돎() + d.hb.돎덮() + base.돖().ToString();
  }

  public MacroDayIntervalPart First
  {
   get
   {
    if(this.chv.Count == 0)
     return null;
    return this.chv[0] as MacroDayIntervalPart;
   }
  }

  public MacroDayIntervalPart Last
  {
   get
   {
    if(this.chv.Count == 0)
     return null;
    return this.chv[this.chv.Count - 1] as MacroDayIntervalPart;
   }
  }

  public MacroDayIntervalPart Next
  {
   get
   {
    return base.뎜() as MacroDayIntervalPart;
   }
  }

  /// <summary>
  /// The search starts after this part, so this part itself is never returned. The result is null
  /// when no later part has the code.
  /// </summary>
  public MacroDayIntervalPart FindNext(string code)
  {
   MacroDayIntervalPart part = this.Next;
   for(; part != null && part.돎() != code; part = part.Next)
   ;
   return part;
  }

  public MacroDayIntervalPart Previous
  {
   get
   {
    return base.뎡() as MacroDayIntervalPart;
   }
  }

  public MacroDayIntervalPart FindPrevious(string code)
  {
   MacroDayIntervalPart part = this.Previous;
   for(; part != null && part.돎() != code; part = part.Previous)
   ;
   return part;
  }
 }
}
