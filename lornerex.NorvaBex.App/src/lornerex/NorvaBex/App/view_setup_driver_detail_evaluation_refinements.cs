#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using a;
using lornerex.App;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;

namespace lornerex.NorvaBex.App
{
    internal partial class view_setup_driver_detail
    {
        /// <summary>
        /// A dialog result that is neither cleared nor picked counts as cancel and leaves the view
        /// untouched.
        /// </summary>
        private async Task SelectDateRangeAsync()
        {
            // Výchozí okno = aktuální rozsah (pokud je nastaven)
            DateTime? defaultFrom = messageDateInterval?.DateFrom;
            DateTime? defaultTo = messageDateInterval?.DateTo;
            (bool cleared, (DateTime DateFrom, DateTime DateTo)? interval) = await uiDialog_DateTimeInterval.ShowWithClear(defaultFrom, defaultTo, bbApp.Loc.TimeZone.Id, false);
            if (cleared)
            {
                messageDateInterval = null;
            }
            else if (interval is { } picked)
            {
                messageDateInterval = picked;
            }
            else
            {
                return;
            }

            UpdateTitle();
            LoadSidebar();
            LoadContent();
        }

        private async Task SaveMessageCommentAsync(Message msg, uiControlText tie)
        {
            string newValue = tie.Value ?? nj.쮲();
            string current = msg.REF_Context?.Comment ?? nj.쮲();
            if (newValue == current)
            {
                return; // no change → no DB write
            }

            // A first non-empty comment on a new message also moves it to read. Otherwise only the
            // comment is sent and the state stays as it is.
            MessageState? newState = null;
            if (GetState(msg) == MessageState.REF_New && newValue.Length > 0)
            {
                newState = MessageState.REF_Read; // automatic transition on first comment
            }
            await SetMessageStateAsync(msg, newState, newValue);
        }

        private async Task CheckMessageAsync(Message msg, uiControlText tie)
        {
            if (await SetMessageStateAsync(msg, MessageState.REF_Checked, tie.Value ?? nj.쮲()))
            {
                LoadSidebar();
                LoadContent();
            }
        }

        private async Task ReopenMessageAsync(Message msg)
        {
            if (await SetMessageStateAsync(msg, MessageState.REF_New, null))
            {
                LoadSidebar();
                LoadContent();
            }
        }

        private static MessageState GetState(Message message)
        {
            // A message with no context is treated as new.
            return message.REF_Context?.State ?? MessageState.REF_New;
        }

        private static bool IsChecked(Message message)
        {
            return GetState(message) == MessageState.REF_Checked;
        }

        /// <summary>
        /// Mirrors on the local message what the server was told, so the view updates without
        /// reloading. A null state or comment leaves that field as it was.
        /// </summary>
        private static void ApplyStateOverride(Message message, MessageState? newState, string? comment)
        {
            if (message.REF_Context is null)
            {
                message.REF_Context = new MessageContext() { Identity = message.Identity };
            }
            if (newState.HasValue)
            {
                message.REF_Context.State = newState.Value;
            }
            if (comment != null)
            {
                message.REF_Context.Comment = comment;
            }
        }

        private Task<bool> SetMessageStateAsync(Message message, MessageState? newState, string? comment)
        {
            return SetMessageStateMultistateAsync(new Message[] { message }, newState, comment);
        }

        /// <summary>
        /// Zajistí nastavení shodného stavu kontextu pro všechny zprávy ve vstupním seznamu.
        /// </summary>
        /// <param name="items">
        /// Sekvence zpráv, které se mají aktualizovat. Pokud je seznam prázdný,
        /// dotaz na API se nevyvolá.
        /// </param>
        /// <param name="newState">
        /// Nový požadovaný stav všech zpráv v seznamu.  
        /// Pokud je <c>null</c>, stav se nemění, pouze se může nastavit komentář.
        /// </param>
        /// <param name="comment">
        /// Volitelný komentář, který bude přiřazen ke všem zprávám.  
        /// Pokud je <c>null</c>, existující komentář se nemění.
        /// </param>
        /// <returns>
        /// <c>true</c>, pokud API potvrdilo aktualizaci stavu pro všechny zprávy.  
        /// <c>false</c>, pokud některý z podmínek nebyl splněn, nebo došlo k chybě API.
        /// </returns>
        private async Task<bool> SetMessageStateMultistateAsync(IEnumerable<Message> items, MessageState? newState, string? comment)
        {
            if (driverIdentity is null || GetApiClient() is null)
            {
                return false;
            }

            List<Message> selectedMessages = items.ToList();
            if (selectedMessages.Count == 0)
            {
                return false;
            }

            try
            {
                API_MessageSetState_Response response = await GetApiClient().MessageSetState(new API_MessageSetState_Request()
                {
                    Token = GetApiToken(),
                    DriverIdentity = driverIdentity,
                    MessageIdentities = selectedMessages.Select(item => item.Identity ?? nj.쮲()).ToList(),
                    State = newState,
                    Comment = comment
                });

                // Local state is changed only after the API call succeeds. A failure leaves
                // messages unchanged and shows the error instead.
                foreach (Message msg in selectedMessages)
                {
                    ApplyStateOverride(msg, newState, comment);
                }
                DriverCache.Invalidate();
                Page()?.RefreshList(10);
                return true;
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
                return false;
            }
        }
    }
}
