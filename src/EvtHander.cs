/*
 * Raises notifications about jobs and batches ("Bat"): when they are added, saved or deleted, and
 * when their executions change status, pause state or progress. Each public method checks whether
 * its event has any subscriber and, if so, invokes it at once with this object as sender. The ids
 * are wrapped in a one-, two- or four-value args object. The class keeps no state besides the
 * subscriber lists of its events, so raisers and listeners meet only through a shared instance.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Bamboo
{
    /// <summary>
    /// Marks the class and its public members as visible to COM clients.
    /// </summary>
    [ComVisible(true)]
    public class EvtHander 
    {
        /// <summary>
        /// Catalogue events carry just the id of the job or batch affected.
        /// </summary>
        public event OnTEvent<string> OnJobAdded;
        public event OnTEvent<string> OnJobSaved;
        public event OnTEvent<string> OnJobDeleted;

        public event OnTEvent<string> OnBatAdded;
        public event OnTEvent<string> OnBatSaved;
        public event OnTEvent<string> OnBatDeleted;



        /// <summary>
        /// Execution events pass the job or batch id plus the id of one execution run of it.
        /// </summary>
        public event OnTEvent2<string, string> OnJobExecChanged;
        public event OnTEvent2<string, string> OnJobExecStatusChanged;
        public event OnTEvent2<string, string> OnJobExecPauseChanged;
        public event OnTEvent2<string, string> OnJobExecProgressed;
        public event OnTEvent2<string, string> OnJobExecAnalyzeProgressed;

        public event OnTEvent2<string, string> OnBatExecChanged;
        public event OnTEvent2<string, string> OnBatExecStatusChanged;
        public event OnTEvent2<string, string> OnBatExecPauseChanged;
        public event OnTEvent2<string, string> OnBatExecProgressed;

        /// <summary>
        /// These events locate a job run inside a batch run with four ids: batch id, batch
        /// execution id, job id, job execution id.
        /// </summary>
        public event OnTEvent4<string, string, string, string> OnBatJobExecStatusChanged;
        public event OnTEvent4<string, string, string, string> OnBatJobExecPauseChanged;
        public event OnTEvent4<string, string, string, string> OnBatJobExecProgressed;
        public event OnTEvent4<string, string, string, string> OnBatJobExecAnalyzeProgressed;


        /// <summary>
        /// Handlers run synchronously on the caller's thread, so this returns only after all of
        /// them finish. An exception thrown by one handler propagates to the caller and skips the
        /// handlers after it.
        /// </summary>
        public void JobAdded(string id)
        {
            // An event with no subscribers is null, and invoking it would throw. The check turns
            // that case into a no-op.
            if (OnJobAdded!=null) OnJobAdded(this, new TEventArgs<string>(id));
        }

        public void JobSaved(string id)
        {
            if (OnJobSaved != null) OnJobSaved(this, new TEventArgs<string>(id));
        }

        public void JobDeleted(string id)
        {
            if (OnJobDeleted != null) OnJobDeleted(this, new TEventArgs<string>(id));
        }

        public void BatAdded(string id)
        {
            if (OnBatAdded != null) OnBatAdded(this, new TEventArgs<string>(id));
        }

        public void BatSaved(string id)
        {
            if (OnBatSaved != null) OnBatSaved(this, new TEventArgs<string>(id));
        }

        public void BatDeleted(string id)
        {
            if (OnBatDeleted != null) OnBatDeleted(this, new TEventArgs<string>(id));
        }
        public void JobExecChanged(string id, string execId)
        {
            // id becomes the first value and execId the second, and listeners must read them in
            // that order.
            if (OnJobExecChanged != null) OnJobExecChanged(this, new TEventArgs2<string,string>(id, execId));
        }

        public void JobExecStatusChanged(string id, string execId)
        {
            if (OnJobExecStatusChanged != null) OnJobExecStatusChanged(this, new TEventArgs2<string, string>(id, execId));
        }

        public void JobExecPauseChanged(string id, string execId)
        {
            if (OnJobExecPauseChanged != null) OnJobExecPauseChanged(this, new TEventArgs2<string, string>(id, execId));
        }

        public void JobExecProgressed(string id, string execId)
        {
            if (OnJobExecProgressed != null) OnJobExecProgressed(this, new TEventArgs2<string, string>(id, execId));
        }

        public void JobExecAnalyzeProgressed(string id, string execId)
        {
            if (OnJobExecAnalyzeProgressed != null) OnJobExecAnalyzeProgressed(this, new TEventArgs2<string, string>(id, execId));
        }
        
        public void BatExecChanged(string id, string execId)
        {
            if (OnBatExecChanged != null) OnBatExecChanged(this, new TEventArgs2<string, string>(id, execId));
        }

        public void BatExecStatusChanged(string id, string execId)
        {
            if (OnBatExecStatusChanged != null) OnBatExecStatusChanged(this, new TEventArgs2<string, string>(id, execId));
        }

        public void BatExecPauseChanged(string id, string execId)
        {
            if (OnBatExecPauseChanged != null) OnBatExecPauseChanged(this, new TEventArgs2<string, string>(id, execId));
        }

        public void BatExecProgressed(string id, string execId)
        {
            if (OnBatExecProgressed != null) OnBatExecProgressed(this, new TEventArgs2<string, string>(id, execId));
        }

        
        public void BatJobExecStatusChanged(string bid, string bexecId, string jid, string jexecid)
        {
            // The four ids reach the args object in parameter order, so swapping arguments at a
            // call site silently misroutes the notification.
            if (OnBatJobExecStatusChanged != null) OnBatJobExecStatusChanged(this, new TEventArgs4<string, string, string, string>(bid, bexecId, jid, jexecid));
        }

        public void BatJobExecPauseChanged(string bid, string bexecId, string jid, string jexecid)
        {
            if (OnBatJobExecPauseChanged != null) OnBatJobExecPauseChanged(this, new TEventArgs4<string, string, string, string>(bid, bexecId, jid, jexecid));
        }

        public void BatJobExecProgressed(string bid, string bexecId, string jid, string jexecid)
        {
            if (OnBatJobExecProgressed != null) OnBatJobExecProgressed(this, new TEventArgs4<string, string, string, string>(bid, bexecId, jid, jexecid));
        }

        public void BatJobExecAnalyzeProgressed(string bid, string bexecId, string jid, string jexecid)
        {
            // Like the other batch-job events, this fires only when a handler is attached, and
            // otherwise does nothing.
            if (OnBatJobExecAnalyzeProgressed != null) OnBatJobExecAnalyzeProgressed(this, new TEventArgs4<string, string, string, string>(bid, bexecId, jid, jexecid));
        }
    }

}
