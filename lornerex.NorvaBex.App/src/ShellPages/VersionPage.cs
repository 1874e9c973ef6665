/*
 * Builds a settings page that shows the update status, the installed release version, the
 * selectable update channel and a change log of past releases. Initialize lays out two
 * header-and-panel pairs, fills both panels, and starts loading the channel from the server;
 * RefreshInfo and RefreshReleases clear and rebuild their panel each time, so they can be called
 * again after any change. The channel field is shared state: it starts empty, is filled by
 * LoadChannelAsync or a channel change, and controls whether the channel row appears. Language
 * changes and each showing of the page rebuild the content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.Server.Update.API;
using lornerex.App.UI;
using SkiaSharp;

namespace ShellPages;

internal class VersionPage : ShellCore.MainShellPage
{
    /// <summary>
    /// Each localized text is built from three values from a.nj with Highest priority and is read
    /// either by casting to string or through GetText with positional parameters.
    /// </summary>
    private static readonly bbLoc PageTitle = new(a.nj.쮗쮧(), a.nj.쮗쮋(), bbLocalizationPriority.Highest, a.nj.쮗쯩());

    private static readonly bbLoc VersionHeader = new(a.nj.쮗쮐(), a.nj.쮗쯗(), bbLocalizationPriority.Highest, a.nj.쮗쯋());

    private static readonly bbLoc ReleasesHeader = new(a.nj.쮗쮭(), a.nj.쮗쮱(), bbLocalizationPriority.Highest, a.nj.쮗쮕());

    private static readonly bbLoc CurrentVersionText = new(a.nj.쮗쯭(), a.nj.쮗쯃(), bbLocalizationPriority.Highest, a.nj.쮗쯝());

    private static readonly bbLoc UnversionedText = new(a.nj.쮗쮟(), a.nj.쮗쯡(), bbLocalizationPriority.Highest, a.nj.쮗쯴());

    private static readonly bbLoc UpToDateText = new(a.nj.쮗쮞(), a.nj.쮗쮴(), bbLocalizationPriority.Highest, a.nj.쮗쯁());

    private static readonly bbLoc UpdateCheckFailedText = new(a.nj.쮗쯷(), a.nj.쮗쯜(), bbLocalizationPriority.Highest, a.nj.쮗쯂());

    private static readonly bbLoc UpdateAvailableText = new(a.nj.쮗쯺(), a.nj.쮗쮵(), bbLocalizationPriority.Highest, a.nj.쮗쮸());

    private static readonly bbLoc ReleaseHeaderText = new(a.nj.쮗쮾(), a.nj.쮗쮔(), bbLocalizationPriority.Highest, a.nj.쮗쯆());

    private static readonly bbLoc UpdateChannelText = new(a.nj.쮗쯇(), a.nj.쮗쯢(), bbLocalizationPriority.Highest, a.nj.쮗쯐());

    private static readonly bbLoc SelectChannelTitle = new(a.nj.쮗쮂(), a.nj.쮗쮙(), bbLocalizationPriority.Highest, a.nj.쮗쯱());

    private static readonly bbLoc ChannelTestText = new(a.nj.쮗쮛(), a.nj.쮗쮬(), bbLocalizationPriority.Highest, a.nj.쮗쯊());

    private static readonly bbLoc ChannelProductionText = new(a.nj.쮗쮷(), a.nj.쮗쮌(), bbLocalizationPriority.Highest, a.nj.쮗쯓());

    private static readonly bbLoc ChannelNoneText = new(a.nj.쮗쮦(), a.nj.쮗쯮(), bbLocalizationPriority.Highest, a.nj.쮗쮶());

    private static readonly bbLoc ConfirmTestChannelText = new(a.nj.쮗쮇(), a.nj.쮗쯘(), bbLocalizationPriority.Highest, a.nj.쮗쯄());

    private static readonly bbLoc ConfirmChannelChangeText = new(a.nj.쮗쯳(), a.nj.쮗쮿(), bbLocalizationPriority.Highest, a.nj.쮗쮥());

    private static readonly bbLoc ConfirmYesText = new(a.nj.쮗쯠(), a.nj.쮗쮒(), bbLocalizationPriority.Highest, a.nj.쮗쯙());

    private static readonly bbLoc ConfirmNoText = new(a.nj.쮗쮁(), a.nj.쮉쯕(), bbLocalizationPriority.Highest, a.nj.쮗쯔());

    private uiText versionHeader;

    private uiText releasesHeader;

    private uiObject infoPanel;

    private uiObject releasesPanel;

    /// <summary>
    /// Stays null until the server answers or the user picks a channel; while null, RefreshInfo
    /// adds no channel row.
    /// </summary>
    private bbUpdateChannel? channel;

    public VersionPage(string? pp = null, uiStyle? ss = null)
        : base(pp, ss)
    {
        this.Initialize();
    }

    private void Initialize()
    {
        base.SetTitle((string)PageTitle);
        global::쯒.쯨.AddSectionHeader(this, out this.versionHeader, (string)VersionHeader);
        this.infoPanel = global::쯒.쯨.AddPanel(this);
        global::쯒.쯨.AddSectionHeader(this, out this.releasesHeader, (string)ReleasesHeader);
        this.releasesPanel = global::쯒.쯨.AddPanel(this);
        // The channel is not known yet, so this first pass has no channel row; LoadChannelAsync
        // runs RefreshInfo again once it finishes.
        this.RefreshInfo();
        this.RefreshReleases();
        // The task is started without awaiting, so the constructor returns before the channel is
        // loaded.
        this.LoadChannelAsync();
    }

    private void RefreshInfo()
    {
        // Clearing first lets this be called repeatedly without stacking duplicate lines.
        this.infoPanel.Clear();
        // Checks run in order of precedence: an available update wins, then a successful check; a
        // missing check result (null) counts as a failed check.
        if (global::ShellCore.ShellSession.IsUpdateAvailable())
        {
            CheckUpdate_Response response = global::ShellCore.ShellSession.UpdateCheck;
            // Parameters fill the text as version first, then download size in megabytes;
            // UpdateButton_Click is passed as the handler.
            global::쯒.쯨.쯒(this.infoPanel, UpdateAvailableText.GetText(null, new List<bbLocParam>(2)
            {
                bbLocParam.Text(response.Version.ToString()),
                bbLocParam.Text(global::ShellCore.UpdateManager.FormatMegabytes(response.FileSize))
            }), this.UpdateButton_Click, false, true, false, false);
        }
        else if (global::ShellCore.ShellSession.UpdateCheck?.OK ?? false)
        {
            global::쯒.쯨.AddTextLine(this.infoPanel, UpToDateText.GetText(), global::쯒.쯨.SuccessColor, false).Setup.FontBold();
        }
        else
        {
            global::쯒.쯨.AddTextLine(this.infoPanel, UpdateCheckFailedText.GetText(), default(SKColor?), false);
        }
        bbVersionRelease current = bbApp.Version.Current;
        // When the release version equals the value from a.nj.쯚쯷(), a note replaces the version
        // and date line.
        if (global::ShellCore.ShellSession.GetReleaseVersion() == a.nj.쯚쯷())
        {
            global::쯒.쯨.AddTextLine(this.infoPanel, UnversionedText.GetText(), global::쯒.쯨.NoteColor, false);
        }
        else
        {
            global::쯒.쯨.AddTextLine(this.infoPanel, CurrentVersionText.GetText(null, new List<bbLocParam>(2)
            {
                bbLocParam.Text(global::ShellCore.ShellSession.GetReleaseVersion()),
                bbLocParam.Text(FormatDate(current.Date))
            }), global::쯒.쯨.NoteColor, false);
        }
        if (this.channel.HasValue)
        {
            global::쯒.쯨.쯒(this.infoPanel, UpdateChannelText.GetText(null, new List<bbLocParam>(1)
            {
                bbLocParam.Text(GetChannelName(this.channel.Value))
            }), this.ChannelButton_Click, false, false, false, true);
        }
    }

    private static string GetChannelName(bbUpdateChannel updateChannel)
    {
        // Any value other than Test or Production, None included, shows the none text.
        bbLoc text = updateChannel switch
        {
            bbUpdateChannel.Test => ChannelTestText,
            bbUpdateChannel.Production => ChannelProductionText,
            _ => ChannelNoneText,
        };
        return (string)text;
    }

    private async Task LoadChannelAsync()
    {
        try
        {
            bbUpdateChannel loadedChannel = await bbApp.Server.Updating.GetChannelAsync();
            // If the call throws, this line is skipped and channel keeps its earlier value,
            // possibly null.
            this.channel = loadedChannel;
        }
        catch (Exception e)
        {
            bbApp.Progress.WriteWarning(a.nj.쮄쯜() + e.Message, ConsoleColor.Yellow);
        }
        // Runs on success and on failure, so the panel is rebuilt either way; after a failure with
        // no prior value, the channel row stays hidden.
        this.RefreshInfo();
    }

    private async void ChannelButton_Click(uiButton c)
    {
        try
        {
            List<uiSelectItem> selItems = new List<uiSelectItem>
            {
                new uiSelectItem((string)ChannelTestText, bbUpdateChannel.Test),
                new uiSelectItem((string)ChannelProductionText, bbUpdateChannel.Production),
                new uiSelectItem((string)ChannelNoneText, bbUpdateChannel.None)
            };
            // The current channel is passed as the preselected value; a cancelled dialog yields
            // null and nothing further happens.
            uiSelectItem? selected = await uiDialog_Select.Show(SelectChannelTitle.GetText(), selItems, (object?)this.channel);
            // When channel is still null, any picked channel counts as different.
            if (selected?.Value is bbUpdateChannel newChannel && newChannel != this.channel)
            {
                // The lifted comparison is false while channel is null, so no confirmation is
                // asked then; moving to a lower-valued channel asks first, with a dedicated text
                // when the target is Test.
                if (newChannel < this.channel && !await uiDialog_Confirm.Show((newChannel == bbUpdateChannel.Test ? ConfirmTestChannelText : ConfirmChannelChangeText).GetText(), ConfirmYesText.GetText(), ConfirmNoText.GetText()))
                {
                    return;
                }
                // The server change comes first; if it throws, the local field is left unchanged
                // and the catch shows the error.
                await bbApp.Server.Updating.SetChannelAsync(newChannel);
                this.channel = newChannel;
                // The update check is rerun before RefreshInfo, so the panel reflects the check
                // made after the channel change.
                await global::ShellCore.UpdateManager.CheckForUpdatesAsync();
                this.RefreshInfo();
                GetShell()?.쮢();
            }
        }
        catch (Exception e)
        {
            await uiDialog_Error.Show(e);
        }
    }

    private void RefreshReleases()
    {
        this.releasesPanel.Clear();
        // Marks the first shown release, so separators go only between releases. Example: releases
        // A (no texts), B, C give B, separator, C, because skipped releases never clear the flag.
        bool flag = true;
        foreach (bbVersionRelease release in bbApp.Version.Releases)
        {
            if (release.Texts.Count == 0)
            {
                continue;
            }
            if (!flag)
            {
                global::쯒.쯨.AddSeparator(this.releasesPanel);
            }
            flag = false;
            // Unreleased entries show their own text as header instead of the version and date
            // line.
            if (release.IsUnreleased)
            {
                global::쯒.쯨.AddTextLine(this.releasesPanel, release.Text, global::쯒.쯨.쯬, false);
            }
            else
            {
                global::쯒.쯨.AddTextLine(this.releasesPanel, ReleaseHeaderText.GetText(null, new List<bbLocParam>(2)
                {
                    bbLocParam.Text(release.Version.ToString()),
                    bbLocParam.Text(FormatDate(release.Date))
                }), global::쯒.쯨.쯬, false);
            }
            // Change-log lines are listed newest first by their Date.
            foreach (bbVersionText item in release.Texts.OrderByDescending(text => text.Date))
            {
                global::쯒.쯨.AddTextLine(this.releasesPanel, item.Text, global::쯒.쯨.NoteColor, true);
            }
        }
    }

    private static string FormatDate(DateTime date)
    {
        // Uses a fixed format from a.nj with the culture of the current localization, so dates
        // follow the chosen language.
        return date.ToString(a.nj.쮢쮦(), bbApp.Loc.CurrentCulture);
    }

    public override void PrepareToShow()
    {
        // Reloads the channel each time the page is shown, which then rebuilds the info panel.
        this.LoadChannelAsync();
    }

    protected override void ApplyLanguage()
    {
        base.SetTitle((string)PageTitle);
        // Headers and panels are only assigned in Initialize; before that, only the title can be
        // updated.
        if (this.infoPanel == null)
        {
            return;
        }
        this.versionHeader.Setup.Text(VersionHeader.GetText());
        this.releasesHeader.Setup.Text(ReleasesHeader.GetText());
        this.RefreshInfo();
        this.RefreshReleases();
    }

    private void UpdateButton_Click(uiButton c)
    {
        // The returned task is not awaited; the page is passed to the install call.
        global::ShellCore.UpdateManager.InstallUpdateAsync(this);
    }
}
