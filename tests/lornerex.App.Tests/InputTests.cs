using System.Globalization;
using lornerex.App.UI;
using Xunit;

namespace lornerex.App.Tests;

[Collection("bbApp")]
public class InputTests
{
    [Fact]
    public void NumberTypedWithCommaUnderEnglishCultureCommitsTheFraction()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        var input = uiEngine.Root.Add<uiInputNumber>();
        try
        {
            // The input takes ',' as the decimal separator, whatever the culture's group separator.
            input.TextInput.IsFocused = true;
            input.TextInput.InsertText("1,5");
            input.TextInput.IsFocused = false;

            Assert.Equal(1.5m, input.Value);
        }
        finally
        {
            input.Remove();
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void EditableComboKeepsItsKeyWhenLeftUnedited()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var combo = uiEngine.Root.Add<uiInputCombo>(c => c.Setup.Editable());
        try
        {
            combo.Items.Add(new uiComboItem("cz", "Česko"));
            combo.Value = "cz";
            int changes = 0;
            combo.OnValueChanged += _ => changes++;

            // The text box shows the caption; tabbing through it edits nothing.
            combo.TextInput.IsFocused = true;
            combo.TextInput.IsFocused = false;

            Assert.Equal("cz", combo.Value);
            Assert.Equal(0, changes);
        }
        finally
        {
            combo.Remove();
        }
    }

    [Fact]
    public void DateSetInCodeKeepsItsTimeWhenLeftUnedited()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var input = uiEngine.Root.Add<uiInputDateTime>();
        try
        {
            // The field shows the date only; tabbing through it edits nothing.
            var value = new System.DateTime(2024, 3, 5, 14, 30, 0);
            input.Value = value;
            int changes = 0;
            input.OnValueChanged += _ => changes++;
            input.TextInput.IsFocused = true;
            input.TextInput.IsFocused = false;

            Assert.Equal(value, input.Value);
            Assert.Equal(0, changes);
        }
        finally
        {
            input.Remove();
        }
    }

    [Fact]
    public void NumberSetInCodeKeepsItsDecimalsWhenLeftUnedited()
    {
        bbApp.Media = new lornerex.App.UI.Desktop.bbMedia_Desktop();   // as bbApp_Desktop.Start sets it
        var input = uiEngine.Root.Add<uiInputNumber>();
        try
        {
            // The field shows two decimal places; tabbing through it edits nothing.
            input.Value = 1.234m;
            int changes = 0;
            input.OnValueChanged += _ => changes++;
            input.TextInput.IsFocused = true;
            input.TextInput.IsFocused = false;

            Assert.Equal(1.234m, input.Value);
            Assert.Equal(0, changes);
        }
        finally
        {
            input.Remove();
        }
    }
}
