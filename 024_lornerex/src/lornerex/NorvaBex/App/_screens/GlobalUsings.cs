// Other names of 026 model types used by the screens.
global using TachoCardFileInfo = lornerex.NorvaBex.API.Interface.DriverCardFileInfo;
