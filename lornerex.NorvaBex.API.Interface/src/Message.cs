namespace lornerex.NorvaBex.API.Interface;

using lornerex.NorvaBex.API.Localization;
using System;
using System.Collections.Generic;

#region message implementation

/// <summary>
/// One rule message: a localized text key with parameters, a time span, classification and the
/// legal provision it refers to.
/// </summary>
public class Message
{
    #region DB properties

    [DBContext]
    public string DBContext { get; set; }

    [DBIdentity]
    public string Identity { get; set; }

    [DB]
    public string MessageID { get; set; } = "?"; // Message identifier (key to localized list)

    [DB]
    public List<lornerex.App.Localization.bbLocParam> Params { get; set; } = [];

    [DB]
    public MessageType Type { get; set; } = MessageType.Undefined; // type: alert, warning, info, fine

    [DB]
    public DateTime TimeBegin { get; set; } // time when event occurred (start of something)

    /// <summary>
    /// TimeEnd is not checked against TimeBegin here; callers must keep the NoneDateTime convention
    /// for open events.
    /// </summary>
    [DB]
    public DateTime TimeEnd { get; set; } // time when event ended (end of something); Must be NoneDateTime if event has not ended

    [DB]
    public MessageClass Class { get; set; } = MessageClass.Undefined;

    [DB]
    public MessageSeverity Severity { get; set; } = MessageSeverity.Undefined;

    [DB]
    public LegalReference LegalReference { get; set; } = new();

    /// <summary>The <see cref="DriverRegulationEvaluation.PeriodName"/> of the evaluation that found the message.</summary>
    [DB]
    public string TimePeriod { get; set; }

    #endregion

    #region Other properties

    public bool IsDynamic { get; set; }

    #endregion

    /// <summary>
    /// REF_Context carries no DB attribute, so its state and comment are not stored with the
    /// message's own properties.
    /// </summary>
    public MessageContext REF_Context { get; set; } = new();
    /// <summary>When the message's state was last registered (null: never).</summary>
    public DateTime? REF_StatusReg { get; set; }

    public string GetText(string language = null) => locMessages.Localize(MessageID, Params, language);
    public string GetLegalReferenceText(string language = null) => locMessages.LocalizeLong(LegalReference, language);
    /// <summary>
    /// The null check on LegalReference here matters because the setter accepts null even though
    /// the default is a new instance.
    /// </summary>
    public string GetLegalProvisionText(string language = null) => LegalReference is not null ? locMessages.LocalizeSection(LegalReference.Section, LegalReference.Subsection, LegalReference.Point, false, language) : string.Empty;
    public string GetLegalLawText(string language = null) => LegalReference is not null ? locMessages.LocalizeLawCode(LegalReference.LawCode, language) : string.Empty;
}

public class MessageContext
{
    #region DB properties

    [DBContext]
    public string DBContext { get; set; }

    [DBIdentity]
    public string Identity { get; set; }

    [DB]
    public MessageState State { get; set; } = MessageState.Undefined;

    [DB]
    public string Comment { get; set; } = "";

    #endregion

    /// <summary>The stored file of the context and the object holding it (set by the store).</summary>
    public MediaDataRef? MediaDataRef { get; set; }
    public object? Parent { get; set; }
}

#endregion

#region legacy message Log

/// <summary>
/// Older log entry shape: plain text with a type and time, with no localization key or parameters.
/// </summary>
public class LogMessage
{
    public DateTime Time { get; set; }
    public MessageType Type { get; set; }

    public string Text { get; set; } = "";
}

#endregion
