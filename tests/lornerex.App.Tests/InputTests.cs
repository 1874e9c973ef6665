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
}
