/*
 * Gives the host platform its entry points into the engine: start and stop, the per-frame Animate
 * and Paint calls, and input forwarding. Animate returns Repaint when a step ran, which tells the
 * host that a new Paint is due. The input methods only hand events to uiEngine.Input, and controls
 * see them when the next animation step pops them.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    public static class uiEngine_Platform
    {
        /// <summary>
        ///  either Animate or Paint can be called first, per iteration
        /// </summary>
        public static void Start()
        {
            uiEngine.Start();
        }



        public static void Stop()
        {
            uiEngine.Stop();
        }


        public static uiEngineAnimateResult Animate()
        {
            return uiEngine.Heart.Animate();
        }



        public static void Paint(SKCanvas canvas)
        {
            uiEngine.Paint_Internal(canvas);
        }










        /// <summary>
        /// Asks for a step on the next Animate call, with no delay.
        /// </summary>
        public static void Invalidate()
        {
            uiEngine.Invalidate(0);
        }










        /// <summary>
        /// either Animate or Paint can be called first, per iteration
        /// </summary>
        public static void Touch(long touchID, uiTouchAction action, uiTouchSource source, SKPoint location, long msTime)
        {
            uiEngine.Input.Touch(touchID, action, source, location, msTime);
        }




        public static void Scroll(int delta)
        {
            uiEngine.Input.Scroll(delta);
        }




        

        public static void KeyPress(uiKeyInfo keyInfo)
        {
            uiEngine.Input.KeyPress(keyInfo);
        }



        public static void KeyPress(uiKeys key)
        {
            uiEngine.Input.KeyPress(key);
        }



        public static void KeyPress(string characters)
        {
            uiEngine.Input.KeyPress(characters);
        }



        public static void Paste(string text)
        {
            uiEngine.Input.Paste(text);
        }


        
        
    }
}
