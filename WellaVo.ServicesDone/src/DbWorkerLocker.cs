using System;
using WellaVo.Data.Models;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// Runs one database job at a time: a job started while another holds the lock waits for it.
    /// </summary>
    public static class DbWorkerLocker
    {
        private static readonly object SyncRoot = new object();

        public static bool LockAndExecute(Func<WellaVoDbContext, bool> work, WellaVoDbContext context)
        {
            lock (SyncRoot)
            {
                return work(context);
            }
        }
    }
}
