/*
 * Two modal dialogs serve the DBRIII service: one edits a bbDBRIIIFirma_ths object, the other asks
 * for a text and a day count. The firm dialog copies the object's fields into text controls in
 * Initialize and writes them back only when OK passes validation, so Cancel leaves the object
 * untouched. The period dialog keeps the last accepted text and day count in static fields, so the
 * next instance starts with them. Each dialog has a static ShowAsync that awaits the owner's
 * ShowDialog and turns the accepted flag into the caller's result.
 */
using System.Threading.Tasks;
using lornerex.App.UI;
using lornerex.App.Localization;
using lornerex.NorvaBex.Core.Services.DBRIII;

namespace lornerex.NorvaBex.App.Dialogs
{
    /// <summary>
    /// Edits one bbDBRIIIFirma_ths in place, so the changes show through every other reference to
    /// that object once ShowAsync returns true.
    /// </summary>
    class DBRIIIFirmaDialog : uiDialog_Window
    {
        #region PARAMS

        private readonly static bbLoc locName = new (a.nj.찀쮇(), a.nj.찀쯘(), bbLocalizationPriority.Normal, a.nj.찀쯄());
        private readonly static bbLoc locServerUser = new (a.nj.찀쯳(), a.nj.찀쮿(), bbLocalizationPriority.Normal, a.nj.찀쮥());
        private readonly static bbLoc locServerPassword = new (a.nj.찀쯠(), a.nj.쯛쮒(), bbLocalizationPriority.Normal, a.nj.찀쮒());
        private readonly static bbLoc locCompanyCardNumber = new (a.nj.찀쯙(), a.nj.찀쮁(), bbLocalizationPriority.Normal, a.nj.찀쯔());

        private readonly static bbLoc locCancel = new (a.nj.쮹쯒(), a.nj.쮉쯕(), bbLocalizationPriority.Normal, a.nj.쮹쯚());
        private readonly static bbLoc locOk = new (a.nj.쮹쮉(), a.nj.쯴(), bbLocalizationPriority.Normal, a.nj.쮹쯪());

        /// <summary>
        /// Messages for Save's required-field checks, reported one at a time in the order name,
        /// server user, password; the card number has no required check.
        /// </summary>
        private readonly static bbLoc locNameRequired = new (a.nj.쮹쮜(), a.nj.쮹쯛(), bbLocalizationPriority.Normal, a.nj.쮹찀());
        private readonly static bbLoc locServerUserRequired = new (a.nj.쮹쮹(), a.nj.쮹쮩(), bbLocalizationPriority.Normal, a.nj.쮹쮢());
        private readonly static bbLoc locServerPasswordRequired = new (a.nj.쮹쯣(), a.nj.쮹쯦(), bbLocalizationPriority.Normal, a.nj.쮹쯬());

        /// <summary>
        /// The object being edited; it is written only in Save, after all checks pass.
        /// </summary>
        readonly bbDBRIIIFirma_ths firma;
        #endregion

        uiControlText txtName;
        uiControlText txtServerUser;
        uiControlText txtServerPassword;
        uiControlText txtCompanyCardNumber;

        /// <summary>
        /// The returned bool is what ShowDialog reports for this dialog, whose two outcomes are set
        /// here by Save's Accept and OnCancel's Cancel.
        /// </summary>
        public static async Task<bool> ShowAsync(uiObject owner, string caption, bbDBRIIIFirma_ths firma)
        {
            return await owner.ShowDialog(new DBRIIIFirmaDialog(caption, firma));
        }
        public DBRIIIFirmaDialog(string caption, bbDBRIIIFirma_ths firma) : base(null, null)
        {
            this.firma = firma;
            Setup.Caption(caption);

            // One width is parsed once and shared by all four fields.
            var fieldWidth = ParseValue(a.nj.찀쮶());

            txtName = Content.Add<uiControlText>((r) => r.Setup.Layout_Flow().Width_ContentOrFit(fieldWidth).Caption(locName));
            txtServerUser = Content.Add<uiControlText>((r) => r.Setup.Layout_Flow().Width_ContentOrFit(fieldWidth).Caption(locServerUser));
            txtServerPassword = Content.Add<uiControlText>((r) => r.Setup.Layout_Flow().Width_ContentOrFit(fieldWidth).Caption(locServerPassword).Password());
            txtCompanyCardNumber = Content.Add<uiControlText>((r) => r.Setup.Layout_Flow().Width_ContentOrFit(fieldWidth).Caption(locCompanyCardNumber));

            Setup.Button(locCancel, null, OnCancel).Button(locOk, null, OnOk);
        }

        /// <summary>
        /// Controls are filled from the firma's current values after base.Initialize; typing into
        /// them changes nothing on firma until Save.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            txtName.Value = firma.Name;
            txtServerUser.Value = firma.ServerUser;
            txtServerPassword.Value = firma.ServerPassword;
            txtCompanyCardNumber.Value = firma.CompanyCardNumber;
        }

        /// <summary>
        /// Runs from OnOk without being awaited; a failed check awaits a message box and leaves the
        /// dialog open, so the user can correct the field and press OK again.
        /// </summary>
        private async void Save()
        {
            // Only the first blank field is reported; with both name and password empty, only the
            // name message appears.
            if (string.IsNullOrWhiteSpace(txtName.Value)) await uiDialog_Message.Show(this, locNameRequired.GetText());
            else if (string.IsNullOrWhiteSpace(txtServerUser.Value)) await uiDialog_Message.Show(this, locServerUserRequired.GetText());
            else if (string.IsNullOrWhiteSpace(txtServerPassword.Value)) await uiDialog_Message.Show(this, locServerPasswordRequired.GetText());
            else
            {
                // Name, user and card number are stored trimmed, so " abc " becomes "abc"; a name
                // or user of only spaces never gets here because the checks above reject it.
                firma.Name = txtName.Value.Trim();
                firma.ServerUser = txtServerUser.Value.Trim();
                firma.ServerPassword = txtServerPassword.Value; // Heslo neořezáváme, může obsahovat větu s mezerami na začátku/konci
                firma.CompanyCardNumber = txtCompanyCardNumber.Value.Trim();
                // Saving through the dialog always marks the firma as enabled, whatever its
                // previous state.
                firma.Enabled = true;
                DialogResult.Accept();
            }
        }

        private void OnCancel(uiButton button) => DialogResult.Cancel();
        private void OnOk(uiButton button) => Save();
    }


    /// <summary>
    /// The result is read from InputText and Days on the instance that ShowAsync returns.
    /// </summary>
    class DBRIIIPeriodDialog : uiDialog_Window
    {
        #region PARAMS

        private readonly static bbLoc locCaption = new (a.nj.쮹쮝(), a.nj.쮹쯶(), bbLocalizationPriority.Normal, a.nj.쮹쮯());
        private readonly static bbLoc locInputText = new (a.nj.쮹쮮(), a.nj.쮹쯸(), bbLocalizationPriority.Normal, a.nj.쮹쮨());
        private readonly static bbLoc locDays = new (a.nj.쮹쮫(), a.nj.쮹쯼(), bbLocalizationPriority.Normal, a.nj.쮹쯻());

        private readonly static bbLoc locCancel = new (a.nj.쮹쯑(), a.nj.쮉쯕(), bbLocalizationPriority.Normal, a.nj.쮹쯰());
        private readonly static bbLoc locOk = new (a.nj.쮹쮺(), a.nj.쯚쮔(), bbLocalizationPriority.Normal, a.nj.쮹쯏());

        private readonly static bbLoc locInputTextRequired = new (a.nj.쮹쮗(), a.nj.쮹쯞(), bbLocalizationPriority.Normal, a.nj.쮹쮄());

        private readonly static bbLoc locDaysOutOfRange = new (a.nj.쮹쯫(), a.nj.쮹쮣(), bbLocalizationPriority.Normal, a.nj.쮹쯎());

        /// <summary>
        /// Static, so shared by every instance in the process: the last accepted text and day count
        /// pre-fill the next dialog.
        /// </summary>
        private static string lastInputText = a.nj.쮹쮲();
        private static int lastDays = 31;
        private readonly string infoText;

        #endregion PARAMS

        uiControlText txtInput;
        uiControlNumber numDays;

        private string inputText = a.nj.쮹쮲();
        public string InputText { get => inputText; private set => inputText = value; }

        private int days = 31;
        public int Days { get => days; private set => days = value; }

        public DBRIIIPeriodDialog(string infoText = null) : base(null, null)
        {
            this.infoText = infoText;
            Setup.Caption(locCaption);
            // When infoText isn't blank, it is shown above the inputs in a light-yellow box;
            // otherwise nothing is added.
            if (!string.IsNullOrWhiteSpace(infoText)) Content.Add<uiText>((r) => r.Setup.Layout_Flow(null, null, true, true).Width_Fit().Text(infoText).ColorBackground(SkiaSharp.SKColors.LightYellow).Padding(a.nj.쮜쯎()).Margin(a.nj.쮉쯒()));
            Content.Add<uiControlText>((r) => { txtInput = r; r.Setup.Caption(locInputText); });
            Content.Add<uiControlNumber>((r) => { numDays = r; r.Setup.Caption(locDays).Value(lastDays).Range(1, 365); });

            Setup.Button(locCancel, null, (q) => DialogResult.Cancel()).Button(locOk, null, (q) => Confirm());
        }

        public static async Task<DBRIIIPeriodDialog> ShowAsync(uiObject owner, string infoText = null)
        {
            var dlg = new DBRIIIPeriodDialog(infoText);
            // Returns the dialog itself on accept, so the caller can read InputText and Days, and
            // null otherwise.
            return await owner.ShowDialog(dlg) ? dlg : null;

        }
        private async void Confirm()
        {
            if (string.IsNullOrWhiteSpace(txtInput.Value)) await uiDialog_Message.Show(this, locInputTextRequired.GetText());
            else
            {
                // An empty number becomes 0 through GetValueOrDefault and then fails the range
                // check, which shows the out-of-range message.
                int value = (int)numDays.Value.GetValueOrDefault();
                if (value < 1 || value > 365) await uiDialog_Message.Show(this, locDaysOutOfRange.GetText());
                else
                {
                    InputText = txtInput.Value.Trim();
                    Days = value;

                    // The values are remembered only after validation, so a cancelled or rejected
                    // dialog leaves the next pre-fill unchanged.
                    lastInputText = InputText;
                    lastDays = Days;

                    DialogResult.Accept();
                }
            }
        }

        /// <summary>
        /// The remembered values are reapplied after base.Initialize; the text field gets its
        /// pre-fill only here, while the day count was already set in the constructor.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            txtInput.Value = lastInputText;
            numDays.Value = lastDays;
        }
    }
}
