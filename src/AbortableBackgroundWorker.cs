using System;
using System.ComponentModel;
using System.Threading;

namespace Sd560v2Config
{
    /// <summary>
    /// A BackgroundWorker whose running DoWork can be ended at once. RunWorkerCompleted still
    /// follows, as cancelled.
    /// </summary>
    public class AbortableBackgroundWorker : BackgroundWorker
    {
        private Thread workerThread;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            workerThread = Thread.CurrentThread;
            try
            {
                base.OnDoWork(e);
            }
            catch (ThreadAbortException)
            {
                e.Cancel = true;
                // Otherwise the abort is raised again as soon as this catch ends.
                Thread.ResetAbort();
            }
            finally
            {
                // A later stop must not abort this thread after it goes back to the pool.
                workerThread = null;
            }
        }

        /**************************************************************************
        FUNCTION NAME : StopImmediately
        DESCRIPTION   : Ends the running DoWork at once
        INPUT PARAMETERS : NONE
        RETURN VALUE     : NONE
        **************************************************************************/
        public void StopImmediately()
        {
            // Read once: the finally block may clear the field between the null check and the
            // abort.
            Thread thread = workerThread;
            if (thread != null)
            {
                thread.Abort();
            }
        }
    }
}
