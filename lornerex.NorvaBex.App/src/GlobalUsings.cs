// Other names of lornerex.NorvaBex.API.Interface model types used by the screens.
global using TachoCardFileInfo = lornerex.NorvaBex.API.Interface.DriverCardFileInfo;
global using uiDialog_CheckMessages = Dialogs.CommentDialog;
global using UI_Downloads_Export_Drivers = Dialogs.DriverSelectDialog;
global using UI_Downloads_Export_Vehicles = lornerex.NorvaBex.App.GUI2.SelectVehiclesDialog;
global using AppPopup = lornerex.NorvaBex.App.uiWnd;
global using uiDialog_Select_Vehicles = Dialogs.ValueSelectDialog;
global using uiGroupPanel = lornerex.App.bbDialogBuilderPanel;
global using NoteLabel = lornerex.NorvaBex.App.uiNote;
