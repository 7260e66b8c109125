/*
 * Turns a BackgroundWorker's completion arguments into exactly one outcome: cancelled, failed with
 * an error, or a result.
 */
using System;
using System.ComponentModel;

namespace WellaVo.Infrastructure
{
    public class ProgressDialogResult
    {
        /// <summary>
        /// Cancellation is checked first. Result is read only on success, because
        /// RunWorkerCompletedEventArgs.Result throws when the work was cancelled or failed.
        /// </summary>
        public ProgressDialogResult(RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                Cancelled = true;
            }
            else if (e.Error != null)
            {
                Error = e.Error;
            }
            else
            {
                Result = e.Result;
            }
        }

        public object Result { get; private set; }

        public bool Cancelled { get; private set; }

        public Exception Error { get; private set; }

        public bool OperationFailed
        {
            get { return Error != null; }
        }
    }
}
