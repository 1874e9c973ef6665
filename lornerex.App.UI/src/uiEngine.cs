/*
 * Runs the UI engine as shared static state: one root control tree, an input source, focus and
 * pointer capture, and a heart that decides when a step is due. Each animation step lays out the
 * root against the current view size minus the on-screen keyboard height, dispatches pending input
 * into the tree, runs queued synchronized actions, then animates. Painting reads the view size
 * from the canvas, lays out again, and draws the tree, the keyboard and optional overlays. Of the
 * fields declared here, only viewInfo is read and written under a lock.
 */
using SkiaSharp;
using lornerex.App.ReporterEngine;
using static lornerex.App.UI.uiEngine;


namespace lornerex.App.UI;



public static class uiEngine
{
    private static bool     isStarted   = false;

    /// <summary>
    /// Heart decides when a step is due, and Sync holds actions that run inside a step.
    /// </summary>
    internal static uiEngineHeart_ths       Heart       { get; } = new ();
    internal static uiEngineSync_ths        Sync        { get; } = new ();
    public static uiAppInput_ths            Input       { get; } = new ();
    public static uiKeyboard_ths            Keyboard    { get; } = new ();
    
    /// <summary>
    /// Root of the single control tree; layout, input dispatch, animation and painting all start
    /// from it.
    /// </summary>
    private static uiRoot   root = new ();


    public static void Start()
    {
        if(isStarted)
        {
            return;
        }


        Heart.Start();

    }



    public static void Stop()
    {
        Heart.Stop();
    }






    public static uiRoot Root
    {
        get
        {
            return  root;
        }
    }











    private static readonly object  viewInfoLock = new ();
    /// <summary>
    /// Starts as 1000 by 1000 and is replaced by the canvas clip bounds on each paint, so a step
    /// that runs before the first paint lays out against this default size.
    /// </summary>
    private static SKRect       viewInfo = new (0, 0, 1000, 1000);



    public static SKRect ViewInfo_ths
    {
        get
        {
            lock(viewInfoLock)
            {
                return viewInfo;
            }
        }

        // Requests an immediate step only when the rectangle differs, so a resize is laid out at
        // once while repeated paints at the same size add no requests.
        private set
        {
            lock(viewInfoLock)
            {
                if(value != viewInfo)
                {
                    viewInfo = value;
                                    
                    Invalidate();
                }
            }
        }
    }









    private static uiObject? focusedControl = null;

    public static uiObject? FocusedControl
    {
        get
        {
            return focusedControl;
        }

        set
        {
            // Assigning the control that is already focused skips FocusLost but still calls
            // FocusGained again and re-applies the keyboard state. The soft keyboard follows the
            // new focus: it opens when the control requests it and closes otherwise, or when focus
            // is cleared.
            uiObject?    previous = focusedControl;

            focusedControl = value;

            if(previous != null  &&  previous != value)
            {
                previous.FocusLost();
            }
                

            if(focusedControl != null)
            {
                focusedControl.IsFocusVisibilityLocked = true;

                focusedControl.FocusGained();
                
                if(focusedControl.IsKeyboardRequested)
                {
                    bbApp.Media.KeyboardOpen();
                }
                else
                {
                    bbApp.Media.KeyboardClose();
                }


            }
            else
            {
                bbApp.Media.KeyboardClose();
            }
        }
    }








    /// <summary>
    /// While a control holds capture, touches and clicks are not delivered to the tree and moves go
    /// straight to that control; a move release is handed to it and then clears capture.
    /// </summary>
    private static uiObject?    capturedControl = null;

    public static uiObject? CapturedControl
    {
        get
        {
            return  capturedControl;
        }

        set
        {
            capturedControl = value;
        }
    }








    /// <summary>
    /// The action is queued and runs during the next animation step, after that step's input events
    /// are dispatched; a null action is dropped.
    /// </summary>
    public static void Synchronize(Action action)
    {
        Sync.Enqueue(action);
    }





    /// <summary>
    /// Drains every pending input event in arrival order. Layout is refreshed before each event, so
    /// hit testing sees positions that the previous event changed. exclusiveTriggered starts false
    /// for each event and is shared by reference through the root's dispatch methods for that one
    /// event.
    /// </summary>
    private static void PopEvents()
    {
        for(uiInputEvent? ev = Input.PopEvent(); ev != null; ev = Input.PopEvent())
        {
            uiObject.EventParams    p = new ();
            bool                    exclusiveTriggered = false;
            
            root.UpdateLayout();
            
            
            // dismiss tooltip on any user interaction
            if(ev is uiInputEventTouch || ev is uiInputEventClick || ev is uiInputEventScroll || ev is uiInputEventKeyPress)
            {
                root.ToolTipManager.Dismiss();
            }

            
            
            // Touch and click reach the tree only when no control holds capture; moves and
            // releases are always handled, by the captured control if there is one.
            if(ev is uiInputEventTouch tp  &&  capturedControl == null)
            {
                root.TouchInternal(new (tp.Position, tp.Source), ref exclusiveTriggered);
            }



            if(ev is uiInputEventClick   cp   &&   capturedControl == null)
            {
                root.ClickInternal(new (cp.Position, cp.Source), ref exclusiveTriggered);
            }




            if(ev is uiInputEventMove mv)
            {
                if(capturedControl != null)
                {
                    capturedControl.MoveCapturedInternal(new (mv.StartPosition, mv.EndPosition, mv.Source));
                }
                else
                {
                    root.MoveInternal(new (mv.StartPosition, mv.EndPosition, mv.Source), ref exclusiveTriggered);
                }
            }




            if(ev is uiInputEventMoveRelease mr)
            {
                if(capturedControl != null)
                {
                    capturedControl.MoveReleaseCapturedInternal(new (mr.StartPosition, mr.EndPosition, mr.Source, mr.MsDelta));
                    // Capture ends with the release, so the next move is hit tested through the
                    // root again.
                    capturedControl = null;
                }
                else
                {
                    root.MoveReleaseInternal(new (mr.StartPosition, mr.EndPosition, mr.Source, mr.MsDelta), ref exclusiveTriggered);
                }
            }






            // Zoom, triple and scroll events go to the root whether or not a control holds
            // capture.
            if(ev is uiInputEventZoom   zm)
            {
                root.ZoomInternal(zm.ZoomKoef, p);
            }



            if(ev is uiInputEventTriple   tr)
            {
                root.TripleInternal(p);
            }



            if(ev is uiInputEventScroll   scr)
            {
                root.ScrollInternal(scr.Delta, p);
            }



            if(ev is uiInputEventKeyPress   kp)
            {
                // The F1 sequence is checked before the focused control sees the key, so F1
                // presses still count when nothing is focused.
                CheckSystemDialogSequence(kp.KeyInfo.KeyCode);

                if(FocusedControl != null)
                {
                    FocusedControl.KeyPressInternal(kp.KeyInfo, p);
                }
            }



        }
    }










    // system dialog sequence: F1 pressed three times within one second
    private static int  sysKeyCount = 0;
    private static long sysKeyFirstMs = 0;

    /// <summary>
    /// The one-second window is measured from the first F1 of a run, not from the previous press.
    /// Example: F1 at 0, 400 and 900 ms gives counts 1, 2 and 3 and toggles the dialog; if the
    /// third press is at 1200 ms, 1200 - 0 exceeds 1000, so a new run starts with count 1. Any
    /// other key resets the count.
    /// </summary>
    private static void CheckSystemDialogSequence(uiKeys key)
    {
        if(key != uiKeys.F1)
        {
            sysKeyCount = 0;
            return;
        }

        long now = Environment.TickCount64;

        if(sysKeyCount == 0 || now - sysKeyFirstMs > SYSDLG_WINDOW_MS)
        {
            sysKeyCount = 1;
            sysKeyFirstMs = now;
        }
        else if(++sysKeyCount >= SYSDLG_KEY_COUNT)
        {
            sysKeyCount = 0;
            uiDialog_System.Toggle();
        }
    }



    private const int   SYSDLG_KEY_COUNT = 3;
    private const long  SYSDLG_WINDOW_MS = 1000;






    private static int     defaultInvalidateMs = 1000;

    public static int DefaultInvalidateMs
    {
        get
        {
            return defaultInvalidateMs;
        }

        set
        {
            defaultInvalidateMs = value;
        }
    }



    /// <summary>
    /// A delay of 0 asks for a step on the host's next Animate call; an earlier pending request is
    /// kept over a later one.
    /// </summary>
    public static void Invalidate(int ms = 0)
    {
        Heart.Invalidate(ms);
    }




    /// <summary>
    /// Runs one animation step; Heart.Animate passes the seconds since the previous step, capped at
    /// 1. Order matters: the layout size is set first, input is dispatched against that layout,
    /// queued actions run after input, and animation sees the results of both.
    /// </summary>
    internal static void Animate_Internal(float secDelta)
    {
        FPS_Animate_ths.Tick();
        
        
        swAnimate.Begin();

        
        SKRect  view = ViewInfo_ths;


        // The layout height subtracts the keyboard height reported for the current width, so
        // controls are sized to the area above the keyboard.
        root.UpdateLayoutResolutionMatrix(view.Width, view.Height - Keyboard.GetHeight(view.Width));

        root.UpdateExclusiveSuspended();




        swPopEvents.Begin();

        PopEvents();

        swPopEvents.End();






        // Input handlers can change the tree, so layout is refreshed before the queued actions
        // run.
        root.UpdateLayout();
        Sync.ProcessAll();




        uiAnimationContext  animCtx = new (secDelta);
        
        root.AnimateInternal(animCtx);
        
        root.UpdateLayout();        // update layout just in case
        





        // Samples the resource count as a value, so its average, minimum and maximum are published
        // over windows of more than five seconds.
        swResources.Tick(bbResource_ths.ResourcesCount);
        swAnimate.End();
    }



    /// <summary>
    /// Animate FPS ticks once per animation step and render FPS once per paint.
    /// </summary>
    public static readonly bbFPS_ths    FPS_Animate_ths = new ();
    public static readonly bbFPS_ths    FPS_Render_ths = new ();
    private static readonly uiStatwatch_ths    swResources = new ("RESOURCES");       
    private static readonly uiStatwatch_ths    swAnimate = new ("ANIMATE");
    private static readonly uiStatwatch_ths    swPaint = new ("PAINT");
    private static readonly uiStatwatch_ths    swPopEvents = new ("ANIMATE-POPEVENTS");






    public static uiFont SystemFont { get; } = new ();






    /// <summary>
    /// When true, each paint draws the FPS and statwatch lines in the top left corner.
    /// </summary>
    private static bool     RenderInfo = false;




    public static bool DevMode { get; set; } = false;

    private static readonly SKColor[] devColors = { SKColors.Red, SKColors.Blue, SKColors.Green, SKColors.Magenta, SKColors.DarkOrange, SKColors.Teal };

    /// <summary>
    /// Resets the canvas matrix to identity, because PaintDevRect composes each control's matrix
    /// itself as it walks down from the root.
    /// </summary>
    private static void PaintDevOverlay(SKCanvas c)
    {
        using(SKPaint paint = new SKPaint())
        {
            paint.IsAntialias = false;
            paint.IsStroke = true;
            paint.StrokeWidth = 1;

            c.SetMatrix(SKMatrix.CreateIdentity());
            PaintDevRect(c, root, SKMatrix.CreateIdentity(), 0, paint);
        }
    }

    /// <summary>
    /// Outlines each visible, unsuspended control and skips the whole subtree of a hidden or
    /// suspended one. The color cycles through the six entries by depth: depth 7 gives 7 % 6 = 1,
    /// which is blue.
    /// </summary>
    private static void PaintDevRect(SKCanvas c, uiObject o, SKMatrix parentMatrix, int depth, SKPaint paint)
    {
        if(!o.IsVisible || o.IsSuspended)
        {
            return;
        }

        //렌더 시 설정된 전역 행렬과 매끄럽게 합치기 위해 PostConcat 사용
        SKMatrix localMatrix = o.Matrix.PostConcat(parentMatrix);
        
        // 컨트롤 너비/높이를 변환된 행렬로 가공하여 경계 추출
        SKRect bounds = localMatrix.MapRect(new SKRect(0, 0, o.Width.Size, o.Height.Size));

        paint.Color = devColors[depth % devColors.Length].WithAlpha(180);
        c.DrawRect(bounds, paint);

        // 자식 컨트롤로 전달할 행렬 (스크롤 오프셋 반영 유지)
        SKMatrix childMatrix = localMatrix;
        // Children are shifted by the negative scroll offset, pre-concatenated so the shift
        // applies in the control's own space before its matrix.
        if(o.ScrollOffsetX != 0 || o.ScrollOffsetY != 0)
        {
            childMatrix = childMatrix.PreConcat(SKMatrix.CreateTranslation(-o.ScrollOffsetX, -o.ScrollOffsetY));
        }

        o.Children.ForEach(child =>
        {
            PaintDevRect(c, child, childMatrix, depth + 1, paint);
        });
    }







    /// <summary>
    /// Places text on a grid of fontsize-sized cells: x = 1, y = 1 with the default 20 puts the
    /// baseline at (20, 40), one row down so the glyphs stay on screen. A black stroke a fifth of
    /// fontsize wide is drawn first and the yellow fill over it, which keeps the text readable on
    /// any background.
    /// </summary>
    private static void RenderText(SKCanvas c, int x, int y, string text, float fontsize = 20)
    {
        float   x2 = fontsize * x;
        float   y2 = fontsize * (y + 1);


        using(SKPaint   paint = new ())
        {
            paint.IsAntialias = true;
            paint.IsStroke = true;
            paint.StrokeWidth = fontsize / 5;
            paint.Color = SKColors.Black;
            
            c.DrawText(text, x2, y2, uiEngine.SystemFont.NativeFont, paint);

            paint.IsStroke = false;
            paint.Color = SKColors.Yellow;
            c.DrawText(text, x2, y2, uiEngine.SystemFont.NativeFont, paint);
        }
    }






    /// <summary>
    /// Reads the view size from the canvas clip bounds; through ViewInfo_ths this size also drives
    /// the next animation step's layout. An empty view returns before anything is drawn.
    /// </summary>
    internal static void Paint_Internal(SKCanvas c)
    {
        swPaint.Begin();

        FPS_Render_ths.Tick();



        SKRectI         view = c.DeviceClipBounds;

        ViewInfo_ths = view;


        if(view.Width <= 0 || view.Height <= 0)
        {
            return;
        }



        // Layout is refreshed here too, because the view size may have just changed and Paint can
        // run before any Animate.
        root.UpdateLayout();


        c.Clear(SKColors.White);
        SKMatrix    matrix = SKMatrix.CreateIdentity();
        int         opacity = 0;

        root.UpdateExclusiveSuspended();
        root.Paint(c, matrix, view, ref opacity);
        
        // The keyboard is drawn after the tree so it covers the controls beneath it; the dev
        // overlay and stats follow so they sit on top of everything.
        Keyboard.Paint(c);

        if(DevMode)
        {
            PaintDevOverlay(c);
        }


        if(RenderInfo)
        {
            // Integer division ties the text size to the view width: 1200 pixels gives 40.
            SystemFont.Size = view.Width / 30;
            
            RenderText(c, 1, 1, $"FPS : {swPaint.FPS}");
            RenderText(c, 1, 2, $"{swAnimate}");
            RenderText(c, 1, 3, $"{swResources}");
            RenderText(c, 1, 4, $"{swPopEvents}");
        }







        // final
        c.Flush();


        swPaint.End();
    }
}
