/*
 * Schedules animation steps by keeping one pending deadline, in milliseconds, on a stopwatch that
 * restarts at every step. Animate runs a step only when the engine is started and the deadline has
 * passed, then sets the next deadline one second later. As long as the host keeps calling Animate,
 * steps therefore come about once a second at least, and sooner whenever something invalidates.
 */
using System.Diagnostics;
using lornerex.App.ReporterEngine;


namespace lornerex.App.UI;



internal class uiEngineHeart_ths
{
    private readonly Stopwatch  sw = new();
    private readonly object     lockObj = new();
    /// <summary>
    /// -1 means no request is pending; otherwise it is the stopwatch time at which a step is due.
    /// </summary>
    private long     invalidateRequest = -1;

    private bool    isStarted = false;
    public void Invalidate(int delayMs = 0)
    {
        lock(lockObj)
        {
            long    rq = sw.ElapsedMilliseconds + delayMs;

            // Keeps the earliest deadline: with 300 pending, a new request for 500 leaves 300.
            if(invalidateRequest == - 1   ||   invalidateRequest > rq)
            {
                invalidateRequest = rq;
            }
        }
    }

    public bool PopInvalidateRequest()
    {
        bool    ret = false;

        lock(lockObj)
        {
            if(isStarted)
            {
                if(invalidateRequest >= 0)
                {
                    if(invalidateRequest <= sw.ElapsedMilliseconds)
                    {
                        invalidateRequest = -1;
                        ret = true;
                    }
                }
            }
        }

        return  ret;
    }






    public void Start()
    {
        lock(lockObj)
        {
            isStarted = true;
            sw.Start();
        }
    }



    public void Stop()
    {
        lock(lockObj)
        {
            sw.Stop();
            isStarted = false;
        }
    }







    public uiEngineAnimateResult Animate()
    {
        uiEngineAnimateResult   ret = uiEngineAnimateResult.Ignored;

        
        if(PopInvalidateRequest()) 
        {
            float   deltaSec = sw.ElapsedMilliseconds / 1000f;


            // Restarting makes later deadlines relative to this step, including those set during
            // Animate_Internal.
            sw.Restart();



            // Caps the delta at one second so a long pause does not feed animations one huge jump.
            if(deltaSec > 1)
            {
                deltaSec = 1;
            }
                

            uiEngine.Animate_Internal(deltaSec);

            
            Invalidate(1000);
            
            ret = uiEngineAnimateResult.Repaint;

        }

        return  ret;
    }
}
