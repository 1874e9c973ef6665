// Other names of uiTouchSource used by uiObject.cs and uiSplitter.cs.
global using uiMotionSource = lornerex.App.UI.uiTouchSource;
global using uiInputType = lornerex.App.UI.uiTouchSource;

// Namespaces imported by files of this part (uiSwitch.cs, uiInput*Setup.cs, uiDialog_*.cs); no type
// of them is used by the files present.
namespace lornerex.App.Reflection { }
namespace lornerex.App.Loc { }
namespace lornerex.UI { }
