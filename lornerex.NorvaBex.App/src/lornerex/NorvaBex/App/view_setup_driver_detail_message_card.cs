/*
 * Renders each message as a card and handles two of its actions: opening the message's day in the
 * page, and creating a driver document from the message's time span. The card's other actions go
 * to the check, reopen and comment methods. After a document is saved, the driver cache is cleared
 * and the page list refreshed. The evaluation is then reloaded with reevaluation forced, or the
 * new document is printed instead.
 */
#nullable disable

using System;
using System.Threading.Tasks;
using lornerex.App;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.App;
using lornerex.NorvaBex.Reports;

namespace lornerex.NorvaBex.App
{
    internal partial class view_setup_driver_detail
    {
        /// <summary>
        /// Renders a single message as an inline editable card.
        /// </summary>
        private void AddMessageCard(Message message)
        {
            uiMessageCard.Add(view_content, message, new MessageCardActions()
            {
                OpenDay = OpenMessageDay,
                CreateDocument = CreateDocumentAsync,
                Check = CheckMessageAsync,
                Reopen = ReopenMessageAsync,
                SaveComment = SaveMessageCommentAsync
            });
        }

        /// <summary>
        /// Does nothing without a driver identity or a page; otherwise asks the page to show this
        /// message by its identity.
        /// </summary>
        private void OpenMessageDay(Message message)
        {
            if (driverIdentity == null)
            {
                return;
            }
            uiPage page = Page();
            if (page == null)
            {
                return;
            }
            page.ShowDriverMessage(driverIdentity, null, message.Identity);
        }

        /// <summary>
        /// Prefills the dialog with the message's time span only when both begin and end are set;
        /// otherwise the dialog starts without a document. A null result from the dialog or a
        /// failed confirmation cancels without calling the API.
        /// </summary>
        private async Task CreateDocumentAsync(Message message)
        {
            if (driverIdentity == null || GetApiClient() == null)
            {
                return;
            }

            DriverDocument document = null;
            if (message.TimeBegin != DateTime.MinValue && message.TimeEnd != DateTime.MinValue)
            {
                document = new DriverDocument() { TimeBegin = message.TimeBegin, TimeEnd = message.TimeEnd };
            }

            (DriverDocument edited, bool print) = await uiDialog_DriverDocument.Show(document);
            if (edited == null)
            {
                return;
            }
            if (!await uiDialog_DriverDocument.Confirm(driver, edited))
            {
                return;
            }

            try
            {
                // A new identity is generated for every save, so each confirmed dialog creates a
                // separate document.
                edited.Identity = Guid.NewGuid().ToString();
                await GetApiClient().DriverDocumentSave(new API_DriverDocumentSave_Request()
                {
                    Token = GetApiToken(),
                    DriverIdentity = driverIdentity,
                    Document = edited
                });
                DriverCache.Invalidate();
                Page()?.RefreshList(10);
                // Makes the next RefreshContent request reevaluation so that the messages reflect
                // the new document; on the print path, that reload waits until the view is
                // refreshed again.
                forceReevaluation = true;

                // Printing needs the loaded driver and a page; without them the view reloads
                // instead.
                if (print && driver != null && Page() != null)
                {
                    await Page().Print(new rep_DocumentPrint() { Driver = driver, Document = edited });
                }
                else
                {
                    RefreshContent();
                }
            }
            catch (Exception ex)
            {
                await uiDialog_Error.Show(ex);
            }
        }
    }
}
