/*
 * Modal dialog that lists the non-archived vehicles of bbMain.Home in a multi-select table,
 * optionally preselecting some by identity. The constructor builds the table in DataSetup before
 * applying the preselection. Accept copies the selected rows into result, and the static Show
 * awaits the dialog and returns that list.
 */
using lornerex.App;
using lornerex.App.Data;
using lornerex.App.Localization;
using lornerex.App.UI;
using lornerex.NorvaBex.API.Interface;
using lornerex.NorvaBex.API.Localization;
using lornerex.NorvaBex.Reports.Localization;
using SkiaSharp;
using System.Collections;
using System.Data.SqlTypes;
using System.Dynamic;
using System.Reflection.Metadata;

namespace lornerex.NorvaBex.App.GUI2
{
    class SelectVehiclesDialog : bbDialog
    {
        // === localization ===
        static readonly bbLoc selectVehiclesCaption = new bbLoc("SelectVehicles", "Vybrat vozidla", bbLocalizationPriority.Default);

        static readonly bbLoc registrationCaption = new bbLoc("Vehicle_Registration_1", "Registrační značka", bbLocalizationPriority.Default);
        static readonly bbLoc identityCaption = new bbLoc("Machine_ID_1", "ID", bbLocalizationPriority.Default);

        public SelectVehiclesDialog(IEnumerable<string> preselectedIdentities = null) : base(selectVehiclesCaption)
        {
            ContentSetup();
            DataSetup();

            if (preselectedIdentities != null)
            {
                // The set removes duplicate identities and gives constant-time lookups while rows
                // are matched.
                var ids = new HashSet<string>(preselectedIdentities);

                // Selection has to run after DataSetup, because the table and its rows exist only
                // from then on.
                if (ids.Count > 0)
                    vehiclesTable.SelectData<DashBoardVehicle>(c => ids.Contains(c.Identity));
            }
        }
        uiTable vehiclesTable;
        bbDataSource vehiclesSource;
        private void DataSetup()
        {

            vehiclesSource = new bbDataSource();
            var columns = vehiclesSource.Header;
            columns.AddColumn<DashBoardVehicle>(c => c.Identification.VehicleRegistrationNumber, locUserInterface.MainMenu_Vehicle_Registration.GetText()).WithCaption(registrationCaption).WithWidth(ParseValue("200"));
            columns.AddColumn<DashBoardVehicle>(c => c.Identity, locUserInterface.MainMenu_Machine_ID.GetText()).WithCaption(identityCaption).WithWidth(ParseValue("300"));

            vehiclesTable = Content.Add<uiTable>(c => c.Setup.Layout_Dock_Fill().Width("500").Height_Fit());
            vehiclesTable.SetDataSource(vehiclesSource);
            vehiclesTable.SelectionMode = uiTableSelectionMode.Multiple;
            var vehicles = bbMain.Home?.Vehicles;
            // With no Home or no vehicle list, the table stays empty.
            if (vehicles != null) vehiclesSource.Load(vehicles.Where(c=>!c.Archived).ToList()); 

        }

        protected override void Accept()
        {
            // The result is filled only on accept; a cancelled dialog leaves it as the initial
            // empty list.
            result = vehiclesTable.GetSelectedData<DashBoardVehicle>();
            DialogResult.Accept();
        }

        List<DashBoardVehicle> result = new List<DashBoardVehicle>();

        public static async Task<List<DashBoardVehicle>> Show(IEnumerable<string> preselectedIdentities = null)
        {
            var dialog = new SelectVehiclesDialog(preselectedIdentities);
            var dialogResult = await ((bbDialog)dialog).Show();

            // A cancelled dialog yields null rather than an empty list, so callers must check for
            // null.
            return dialogResult ? dialog.result : null;
        }
    }
}
