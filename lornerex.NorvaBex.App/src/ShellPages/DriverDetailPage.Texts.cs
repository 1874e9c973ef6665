/*
 * Supplies the driver detail page with its localization entries and with small handlers that turn
 * UI events into page logic. A block of static bbLoc entries is built once, when the type is
 * initialized, each from three a.nj values with Override priority. Selection-refresh and button
 * handlers ignore their arguments and call UpdateSelectionInfo, OnSelectInterval or
 * OpenEvaluationFile. Activating a message row switches to the message detail tab. Messages and
 * documents are tested against the evaluation period by one shared IsInPeriod check on their begin
 * and end times. FormatRegulation builds regulation text and adds a marked suffix for entries
 * found in regulationSet.
 */
using System;
using System.Linq;
using 쯒;
using ShellCore;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace ShellPages;

internal partial class DriverDetailPage : MainShellPage
{
    /// <summary>
    /// beb and bec are internal, so other types in the assembly can reach them; the entries from
    /// bdc onward are private to this partial class. Every entry is static readonly, so its a.nj
    /// calls run once at type initialization and the same instance is shared by all pages.
    /// </summary>
    internal static readonly bbLoc beb = new(a.nj.쯶쯷(), a.nj.쯶쯜(), bbLocalizationPriority.Override, a.nj.쯶쯂());
    internal static readonly bbLoc bec = new(a.nj.쯶쯺(), a.nj.쯶쮵(), bbLocalizationPriority.Override, a.nj.쯶쮸());
    /// <summary>
    /// Each entry follows the same pattern: three a.nj arguments in the first, second and fourth
    /// positions and Override priority in the third. A new entry keeps that argument order. Its
    /// field name must not clash with any other member of the partial class, because all parts
    /// share one member scope.
    /// </summary>
    private static readonly bbLoc bdc = new(a.nj.쯶쯏(), a.nj.쯶쮗(), bbLocalizationPriority.Override, a.nj.쯶쯞());
    private static readonly bbLoc bdd = new(a.nj.쯶쮄(), a.nj.쯶쯫(), bbLocalizationPriority.Override, a.nj.쯶쮣());
    private static readonly bbLoc bde = new(a.nj.쯶쯎(), a.nj.쯶쮻(), bbLocalizationPriority.Override, a.nj.쯶쯀());
    private static readonly bbLoc bdf = new(a.nj.쯶쮅(), a.nj.쯶쯟(), bbLocalizationPriority.Override, a.nj.쯶쯕());
    private static readonly bbLoc bdg = new(a.nj.쯶쯨(), a.nj.쯶쮍(), bbLocalizationPriority.Override, a.nj.쯶쮰());
    private static readonly bbLoc bdh = new(a.nj.쯶쯅(), a.nj.쯶쮑(), bbLocalizationPriority.Override, a.nj.쯶쮡());
    private static readonly bbLoc bdi = new(a.nj.쯶쮓(), a.nj.쯶쯵(), bbLocalizationPriority.Override, a.nj.쯶쮳());
    private static readonly bbLoc bdj = new(a.nj.쯶쮈(), a.nj.쯶쯽(), bbLocalizationPriority.Override, a.nj.쯶쯾());
    private static readonly bbLoc bdk = new(a.nj.쯶쮤(), a.nj.쮢쮿(), bbLocalizationPriority.Override, a.nj.쯶쮽());
    private static readonly bbLoc bdl = new(a.nj.쯶쯥(), a.nj.쯶쯤(), bbLocalizationPriority.Override, a.nj.쯶쯌());
    private static readonly bbLoc bdm = new(a.nj.쯶쯍(), a.nj.쮢쮎(), bbLocalizationPriority.Override, a.nj.쯶쮊());
    private static readonly bbLoc bdn = new(a.nj.쯶쯉(), a.nj.쮢쮖(), bbLocalizationPriority.Override, a.nj.쯶쮃());
    private static readonly bbLoc bdo = new(a.nj.쯶쮘(), a.nj.쯶쮼(), bbLocalizationPriority.Override, a.nj.쯶쯯());
    private static readonly bbLoc bdp = new(a.nj.쯶쮚(), a.nj.쮝쯝(), bbLocalizationPriority.Override, a.nj.쯶쮎());
    private static readonly bbLoc bdq = new(a.nj.쯶쯿(), a.nj.쯶쯧(), bbLocalizationPriority.Override, a.nj.쯶쮖());
    private static readonly bbLoc bdr = new(a.nj.쯶쮪(), a.nj.쯶쮆(), bbLocalizationPriority.Override, a.nj.쯶쮏());
    private static readonly bbLoc bds = new(a.nj.쯶쯖(), a.nj.쯶쯣(), bbLocalizationPriority.Override, a.nj.쯶쯈());
    private static readonly bbLoc bdt = new(a.nj.쯶쮠(), a.nj.쯶쯲(), bbLocalizationPriority.Override, a.nj.쯶쯹());
    private static readonly bbLoc bdu = new(a.nj.쯶쮧(), a.nj.쯣쮆(), bbLocalizationPriority.Override, a.nj.쯶쮋());
    private static readonly bbLoc bdv = new(a.nj.쯶쯩(), a.nj.쯶쮐(), bbLocalizationPriority.Override, a.nj.쯶쯗());
    private static readonly bbLoc bdw = new(a.nj.쯶쯋(), a.nj.쯶쮭(), bbLocalizationPriority.Override, a.nj.쯶쮱());
    private static readonly bbLoc bdx = new(a.nj.쯶쮕(), a.nj.쯶쯭(), bbLocalizationPriority.Override, a.nj.쯶쯃());
    private static readonly bbLoc bdy = new(a.nj.쯶쯝(), a.nj.쯶쮟(), bbLocalizationPriority.Override, a.nj.쯶쯡());
    private static readonly bbLoc bdz = new(a.nj.쯶쯴(), a.nj.쮢쯦(), bbLocalizationPriority.Override, a.nj.쯶쮞());
    private static readonly bbLoc bea = new(a.nj.쯶쮴(), a.nj.쯣쯈(), bbLocalizationPriority.Override, a.nj.쯶쯁());
    private static readonly bbLoc 쮗 = new(a.nj.쯶쮾(), a.nj.쯣쮋(), bbLocalizationPriority.Override, a.nj.쯶쮔());
    private static readonly bbLoc 쯞 = new(a.nj.쯶쯆(), a.nj.쯣쯗(), bbLocalizationPriority.Override, a.nj.쯶쯇());
    private static readonly bbLoc 쮄 = new(a.nj.쯶쯢(), a.nj.쯶쯐(), bbLocalizationPriority.Override, a.nj.쯶쮂());
    private static readonly bbLoc 쯫 = new(a.nj.쯶쮙(), a.nj.쯶쯱(), bbLocalizationPriority.Override, a.nj.쯶쮛());
    private static readonly bbLoc 쮣 = new(a.nj.쯶쮬(), a.nj.쯶쯊(), bbLocalizationPriority.Override, a.nj.쯶쮷());
    private static readonly bbLoc 쯎 = new(a.nj.쯶쮌(), a.nj.쯶쯓(), bbLocalizationPriority.Override, a.nj.쯶쮦());
    private static readonly bbLoc 쮻 = new(a.nj.쯶쯮(), a.nj.쯶쮶(), bbLocalizationPriority.Override, a.nj.쯶쮇());
    private static readonly bbLoc 쯀 = new(a.nj.쯶쯘(), a.nj.쯶쯄(), bbLocalizationPriority.Override, a.nj.쯶쯳());
    private static readonly bbLoc 쮅 = new(a.nj.쯶쮿(), a.nj.쯶쮥(), bbLocalizationPriority.Override, a.nj.쯶쯠());
    private static readonly bbLoc 쯟 = new(a.nj.쯶쮒(), a.nj.쯶쯙(), bbLocalizationPriority.Override, a.nj.쯶쮁());
    private static readonly bbLoc 쯕 = new(a.nj.쯶쯔(), a.nj.쮢쮕(), bbLocalizationPriority.Override, a.nj.쮯쯒());
    private static readonly bbLoc 쯨 = new(a.nj.쮯쯚(), a.nj.쮯쮉(), bbLocalizationPriority.Override, a.nj.쮯쯪());
    private static readonly bbLoc 쮍 = new(a.nj.쮯쮜(), a.nj.쮯쯛(), bbLocalizationPriority.Override, a.nj.쮯찀());
    private static readonly bbLoc 쮰 = new(a.nj.쮯쮹(), a.nj.쮯쮩(), bbLocalizationPriority.Override, a.nj.쮯쮢());
    /// <summary>
    /// bed sits among the Hangul-named fields but uses a Latin name like the block above. It is
    /// private and built the same way, so its position here has no effect on how it is initialized.
    /// </summary>
    private static readonly bbLoc bed = new(a.nj.쮯쯣(), a.nj.쮯쯦(), bbLocalizationPriority.Override, a.nj.쮯쯬());
    private static readonly bbLoc 쮑 = new(a.nj.쮯쮲(), a.nj.쮯쮝(), bbLocalizationPriority.Override, a.nj.쮯쯶());
    private static readonly bbLoc 쮡 = new(a.nj.쮯쮯(), a.nj.쮯쮮(), bbLocalizationPriority.Override, a.nj.쮯쯸());
    private static readonly bbLoc 쮓 = new(a.nj.쮯쮨(), a.nj.쮯쮫(), bbLocalizationPriority.Override, a.nj.쮯쯼());
    private static readonly bbLoc 쯵 = new(a.nj.쮯쯻(), a.nj.쮯쯑(), bbLocalizationPriority.Override, a.nj.쮯쯰());
    private static readonly bbLoc 쮳 = new(a.nj.쮯쮺(), a.nj.쮢쯉(), bbLocalizationPriority.Override, a.nj.쮯쯏());
    private static readonly bbLoc 쮈 = new(a.nj.쮯쮗(), a.nj.쮯쯞(), bbLocalizationPriority.Override, a.nj.쮯쮄());
    private static readonly bbLoc 쯽 = new(a.nj.쮯쯫(), a.nj.쮯쮣(), bbLocalizationPriority.Override, a.nj.쮯쯎());
    private static readonly bbLoc 쯾 = new(a.nj.쮯쮻(), a.nj.쮯쯀(), bbLocalizationPriority.Override, a.nj.쮯쮅());
    private static readonly bbLoc 쮤 = new(a.nj.쮯쯟(), a.nj.쮯쯕(), bbLocalizationPriority.Override, a.nj.쮯쯨());
    private static readonly bbLoc 쮽 = new(a.nj.쮯쮍(), a.nj.쮯쮰(), bbLocalizationPriority.Override, a.nj.쮯쯅());
    private static readonly bbLoc 쯥 = new(a.nj.쮯쮑(), a.nj.쮯쮡(), bbLocalizationPriority.Override, a.nj.쮯쮓());
    private static readonly bbLoc 쯤 = new(a.nj.쮯쯵(), a.nj.쮯쮳(), bbLocalizationPriority.Override, a.nj.쮯쮈());
    private static readonly bbLoc 쯌 = new(a.nj.쮯쯽(), a.nj.쮯쯾(), bbLocalizationPriority.Override, a.nj.쮯쮤());
    private static readonly bbLoc 쯍 = new(a.nj.쮯쮽(), a.nj.쮯쯥(), bbLocalizationPriority.Override, a.nj.쮯쯤());
    private static readonly bbLoc 쮊 = new(a.nj.쮯쯌(), a.nj.쮯쯍(), bbLocalizationPriority.Override, a.nj.쮯쮊());
    private static readonly bbLoc 쯉 = new(a.nj.쮯쯉(), a.nj.쮯쮃(), bbLocalizationPriority.Override, a.nj.쮯쮘());
    private static readonly bbLoc 쮃 = new(a.nj.쮯쮼(), a.nj.쮯쯯(), bbLocalizationPriority.Override, a.nj.쮯쮚());
    private static readonly bbLoc 쮘 = new(a.nj.쮯쮎(), a.nj.쮲쯖(), bbLocalizationPriority.Override, a.nj.쮯쯿());
    private static readonly bbLoc 쮼 = new(a.nj.쮯쯧(), a.nj.쯦쯨(), bbLocalizationPriority.Override, a.nj.쮯쮖());
    private static readonly bbLoc 쯯 = new(a.nj.쮯쮪(), a.nj.쮯쮆(), bbLocalizationPriority.Override, a.nj.쮯쮏());
    private static readonly bbLoc 쮚 = new(a.nj.쮯쯖(), a.nj.쮯쯈(), bbLocalizationPriority.Override, a.nj.쮯쮠());
    private static readonly bbLoc 쮎 = new(a.nj.쮯쯲(), a.nj.쮯쯹(), bbLocalizationPriority.Override, a.nj.쮯쮧());
    private static readonly bbLoc 쯿 = new(a.nj.쮯쮋(), a.nj.쮯쯩(), bbLocalizationPriority.Override, a.nj.쮯쮐());
    private static readonly bbLoc 쯧 = new(a.nj.쮯쯗(), a.nj.쮯쯋(), bbLocalizationPriority.Override, a.nj.쮯쮭());
    private static readonly bbLoc 쮖 = new(a.nj.쮯쮱(), a.nj.쮯쮕(), bbLocalizationPriority.Override, a.nj.쮯쯭());
    private static readonly bbLoc 쮪 = new(a.nj.쮯쯃(), a.nj.쮯쯝(), bbLocalizationPriority.Override, a.nj.쮯쮟());
    private static readonly bbLoc 쮆 = new(a.nj.쮯쯡(), a.nj.쮩쯶(), bbLocalizationPriority.Override, a.nj.쮯쯴());
    private static readonly bbLoc 쮏 = new(a.nj.쮯쮞(), a.nj.쮯쮴(), bbLocalizationPriority.Override, a.nj.쮯쯁());
    private static readonly bbLoc 쯖 = new(a.nj.쮯쯷(), a.nj.쮯쯜(), bbLocalizationPriority.Override, a.nj.쮯쯂());
    private static readonly bbLoc 쯈 = new(a.nj.쮯쯺(), a.nj.쮯쮵(), bbLocalizationPriority.Override, a.nj.쮯쮸());
    private static readonly bbLoc 쮠 = new(a.nj.쮯쮾(), a.nj.쮯쮔(), bbLocalizationPriority.Override, a.nj.쮯쯆());
    private static readonly bbLoc 쯲 = new(a.nj.쮯쯇(), a.nj.쮯쯢(), bbLocalizationPriority.Override, a.nj.쮯쯐());
    private static readonly bbLoc 쯹 = new(a.nj.쮯쮂(), a.nj.쮯쮙(), bbLocalizationPriority.Override, a.nj.쮯쯱());
    private static readonly bbLoc 쮧 = new(a.nj.쮯쮛(), a.nj.쮯쮬(), bbLocalizationPriority.Override, a.nj.쮯쯊());
    private static readonly bbLoc 쮋 = new(a.nj.쮯쮷(), a.nj.쮯쮌(), bbLocalizationPriority.Override, a.nj.쮯쯓());
    private static readonly bbLoc 쯩 = new(a.nj.쮯쮦(), a.nj.쮯쯮(), bbLocalizationPriority.Override, a.nj.쮯쮶());
    private static readonly bbLoc 쮐 = new(a.nj.쮯쮇(), a.nj.쮯쯘(), bbLocalizationPriority.Override, a.nj.쮯쯄());
    private static readonly bbLoc 쯗 = new(a.nj.쮯쯳(), a.nj.쮯쮿(), bbLocalizationPriority.Override, a.nj.쮯쮥());
    private static readonly bbLoc 쯋 = new(a.nj.쮯쯠(), a.nj.쮯쮒(), bbLocalizationPriority.Override, a.nj.쮯쯙());
    private static readonly bbLoc 쮭 = new(a.nj.쮯쮁(), a.nj.쮯쯔(), bbLocalizationPriority.Override, a.nj.쮮쯒());
    private static readonly bbLoc 쮱 = new(a.nj.쮮쯚(), a.nj.쮮쮉(), bbLocalizationPriority.Override, a.nj.쮮쯪());
    private static readonly bbLoc 쮕 = new(a.nj.쮮쮜(), a.nj.쮮쯛(), bbLocalizationPriority.Override, a.nj.쮮찀());
    private static readonly bbLoc 쯭 = new(a.nj.쮮쮹(), a.nj.쮮쮩(), bbLocalizationPriority.Override, a.nj.쮮쮢());
    private static readonly bbLoc 쯃 = new(a.nj.쮮쯣(), a.nj.쮮쯦(), bbLocalizationPriority.Override, a.nj.쮮쯬());
    /// <summary>
    /// Returns the current value of the evaluationPeriod field, which is a nullable pair of
    /// DateTime values. Callers must handle the case where no pair is set (null) before reading the
    /// two bounds.
    /// </summary>
    private (DateTime, DateTime)? GetEvaluationPeriod() => evaluationPeriod;
    /// <summary>
    /// Both overloads discard their arguments and run the same UpdateSelectionInfo. This lets one
    /// action be attached to callbacks that pass one argument or two.
    /// </summary>
    private void OnRefreshSelectionInfo(object c) => UpdateSelectionInfo();
    /// <summary>
    /// The second parameter is ignored just like the first, so the result does not depend on which
    /// event fired.
    /// </summary>
    private void OnRefreshSelectionInfo(object c, object o) => UpdateSelectionInfo();
    /// <summary>
    /// Activating a row has an effect only when its data is a Message. Other row data, and null
    /// data, fail the type test and leave the tabs unchanged.
    /// </summary>
    private void OnMessageRowActivate(object sender, RowClickEventArgs c)
    {
        if (c.Data is Message)
        {
            // The detail page is selected first, and OnTabChanged then runs explicitly with the
            // tab control. This order means the tab logic already sees messageDetailPage as the
            // selected page.
            tabs.SelectedPage = messageDetailPage;
            OnTabChanged(tabs);
        }
    }
    /// <summary>
    /// Builds the display text for a regulation. Regulations contained in regulationSet get the shared
    /// localized text appended between two fixed pieces. All others get only their plain name, so
    /// both branches start with the same base text.
    /// </summary>
    private object FormatRegulation(DriverRegulation c)
    {
        // Membership is tested with Contains, so the mark depends on how DriverRegulation defines
        // equality. If regulationSet is replaced or changed, already rendered rows keep their old text until
        // they are formatted again.
        return regulationSet.Contains(c) ? $"{(global::ShellCore.ShellSession.GetRegulationCatalog().GetText(c))}{a.nj.찀쯹()}{TextResources.CommonTexts.Inherited.GetText(null, null)}{a.nj.쯊()}" : global::ShellCore.ShellSession.GetRegulationCatalog().GetText(c);
    }
    /// <summary>
    /// Uses the message's TimeBegin and TimeEnd as the interval handed to IsInPeriod. Any rule for
    /// open or reversed bounds is therefore IsInPeriod's, not this method's.
    /// </summary>
    private bool IsMessageInPeriod(Message c)
    {
        return IsInPeriod(c.TimeBegin, c.TimeEnd);
    }
    /// <summary>
    /// Documents go through the same IsInPeriod test as messages, so both lists filter on one
    /// period rule. A change to that rule affects both at once.
    /// </summary>
    private bool IsDocumentInPeriod(DriverDocument c)
    {
        return IsInPeriod(c.TimeBegin, c.TimeEnd);
    }
    /// <summary>
    /// The clicked button is not used. The handler only forwards to OnSelectInterval, so any button
    /// wired here runs the same interval selection.
    /// </summary>
    private void OnSelectIntervalClick(uiButton c) => OnSelectInterval();
    /// <summary>
    /// Like the interval handler, this ignores the button argument and calls OpenEvaluationFile
    /// with no input from the click.
    /// </summary>
    private void OnOpenEvaluationFileClick(uiButton c) => OpenEvaluationFile();
}
#pragma warning restore
