/*
 * Builds one input control for each report parameter, chosen by its ParseType and prefilled from
 * the parameter's string Value. On Yes, the edited values are written back into the same
 * ReportParam objects as invariant strings. The constructor builds the UI right away, and Show
 * wraps it, returning whether the user accepted. _controls links each parameter to its control, so
 * only parameters that received a control are written back.
 */
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using System.Globalization;

namespace tagm;

/// <summary>Dialog pro vyplneni parametru reportu.</summary>
internal class uiDialog_ReportParams : uiDialogWindow
{
  /// <summary>
  /// DateFormat is shown as the hint and used for the prefill. DateFormatShortHour also lets a
  /// one-digit hour such as 9:05:00 through, and DateFormatInvariant is the form that gets stored.
  /// </summary>
  private const string DateFormat = "d.M.yyyy HH:mm:ss";
  private const string DateFormatShortHour = "d.M.yyyy H:mm:ss";
  private const string DateFormatInvariant = "yyyy-MM-ddTHH:mm:ss";

  /// <summary>Parametry reportu.</summary>
  private List<ReportParam> _parameters;

  /// <summary>Ovladaci prvky jednotlivych parametru.</summary>
  private Dictionary<ReportParam, uiControlBase> _controls = new Dictionary<ReportParam, uiControlBase>();

  public uiDialog_ReportParams(string? name, List<ReportParam> parameters) : base(name, position: null, size: null)
  {
    _parameters = parameters;
    LoadUI();
  }

  private void LoadUI()
  {
    foreach (ReportParam parameter in _parameters)
    {
      // Description is used as the caption, with Name as the fallback when Description is null or
      // empty.
      string caption = string.IsNullOrEmpty(parameter.Description) ? parameter.Name! : parameter.Description!;

      switch (parameter.ParseType)
      {
        case ReportParamParseType.String:
          _controls[parameter] = Content.Add<uiControlText>(edtTextBase =>
              edtTextBase.Setup.Layout_Flow().Width_Fit().Height_Content()
                       .Caption(caption)
                       .CaptionPosition(uiControlCaptionPosition.Left)
                       .Value(parameter.Value));
          break;

        case ReportParamParseType.DateTime:
          _controls[parameter] = Content.Add<uiControlText>(edtDateTime =>
              edtDateTime.Setup.Layout_Flow().Width_Fit().Height_Content()
                       .Caption(caption)
                       .CaptionPosition(uiControlCaptionPosition.Left)
                       .Hint(DateFormat)
                       .Value(FormatDate(parameter.Value)));
          break;

        case ReportParamParseType.Integer:
          _controls[parameter] = Content.Add<uiControlNumber>(numInteger =>
                      {
                        numInteger.Setup.Layout_Flow().Width_Fit().Height_Content()
                                 .Caption(caption)
                                 .CaptionPosition(uiControlCaptionPosition.Left)
                                 .NumberType(uiNumericType.Integer);

                        // If Value is empty or does not parse, the control is left without a
                        // preset value.
                        if (decimal.TryParse(parameter.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal integerValue))
                        {
                          numInteger.Setup.Value(integerValue);
                        }
                      });
          break;

        case ReportParamParseType.Decimal:
          _controls[parameter] = Content.Add<uiControlNumber>(numDecimal =>
              {
                numDecimal.Setup.Layout_Flow().Width_Fit().Height_Content()
                         .Caption(caption)
                         .CaptionPosition(uiControlCaptionPosition.Left)
                         .NumberType(uiNumericType.Decimal).DecimalPlaces(2);

                if (decimal.TryParse(parameter.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal decimalValue))
                {
                  numDecimal.Setup.Value(decimalValue);
                }
              });
          break;

        case ReportParamParseType.Boolean:
          _controls[parameter] = Content.Add<uiControlSwitch>(swt =>
                      swt.Setup.Layout_Flow().Width_Fit().Height_Content()
                         .Caption(caption)
                         .CaptionPosition(uiControlCaptionPosition.Right)
                         .Checked(parameter.Value == "True" || parameter.Value?.ToLower() == "true"));
          break;
      }
    }
  }

  /// <summary>Převede datum v invariantním zápisu na textový zápis pro editaci.</summary>
  private string? FormatDate(string? rawDate)
  {
    // Null or empty input becomes empty text. Text that does not parse with the invariant culture
    // is returned unchanged, so the user sees it exactly as stored.
    if (string.IsNullOrEmpty(rawDate))
      return string.Empty;

    if (DateTime.TryParse(rawDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateTime))
    {
      return dateTime.ToString(DateFormat);
    }

    return rawDate;
  }

  protected override void d_YesNoCustomCancel_Yes()
  {
    // Values are written straight into the ReportParam objects that were passed in, so the caller
    // sees them after Show returns true.
    foreach (var kvp in _controls)
    {
      ReportParam parameter = kvp.Key;
      uiControlBase control = kvp.Value;

      switch (parameter.ParseType)
      {
        case ReportParamParseType.String:
          parameter.Value = (control as uiControlText)?.Value ?? string.Empty;
          break;

        case ReportParamParseType.DateTime:
          var dateText = (control as uiControlText)?.Value ?? string.Empty;
          if (string.IsNullOrWhiteSpace(dateText))
          {
            parameter.Value = string.Empty;
          }
          else if (DateTime.TryParseExact(dateText, [DateFormat, DateFormatShortHour],
                    CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
          {
            parameter.Value = parsedDate.ToString(DateFormatInvariant, CultureInfo.InvariantCulture);
          }
          else
          {
            // On a bad date the error is shown and the method returns before Accept, so the dialog
            // stays open. Parameters handled earlier in this loop already hold their new values.
            uiDialog_Error.Show(new Exception(Loc_Error_InvalidDateFormat.GetText(null, new List<bbLocParam> { bbLocParam.Text(parameter.Name!) })), null);
            return;
          }
          break;

        case ReportParamParseType.Integer:
          decimal? integerVal = (control as uiControlNumber)?.Value;
          parameter.Value = integerVal.HasValue
                  ? ((long)integerVal.Value).ToString(CultureInfo.InvariantCulture)
                  : string.Empty;
          break;

        case ReportParamParseType.Decimal:
          decimal? decValue = (control as uiControlNumber)?.Value;
          // The value is written with a dot as the decimal separator, whatever the user's culture.
          parameter.Value = decValue.HasValue ? decValue.Value.ToString(CultureInfo.InvariantCulture) : string.Empty;
          break;

        case ReportParamParseType.Boolean:
          // Only a definite checked state writes "True". An unchecked switch or a missing control
          // writes "False".
          parameter.Value = (control as uiControlSwitch)?.IsChecked == true ? "True" : "False";
          break;
      }
    }

    DialogResult.Accept();
  }

  private static readonly bbLoc Loc_Error_InvalidDateFormat = new bbLoc(nameof(Loc_Error_InvalidDateFormat),
      nameof(locWelmerio.Books),
      bbLocalizationPriority.TechnicalNote,
      "Neplatný formát data pro parametr {0}. Použijte formát dd.mm.rrrr hh:mm:ss.");

  #region Dialog

  /// <summary>
  /// Returns true only when the Yes handler reached Accept, and the edited values are then in the
  /// parameters list.
  /// </summary>
  public static async Task<bool> Show(string? dialogCaption, List<ReportParam> parameters)
  {
    return await uiDialogWindow.Show(new uiDialog_ReportParams(dialogCaption, parameters));
  }

  #endregion
}
