using System.ComponentModel;

namespace InformationManagerLogic.Tasks
{
    /// <summary>
    /// A job that runs on a BackgroundWorker: Start runs BaseBackgroundTask_DoWork on the worker,
    /// progress reaches ProgressChanged, and BackgroundWorker_RunWorkerCompleted tells Target.
    /// DoWork may also be called directly, e.g. by a console program, and still reports.
    /// </summary>
    public abstract class BaseBackgroundTask
    {
        private readonly BackgroundWorker _worker = new BackgroundWorker();

        public event ProgressChangedEventHandler ProgressChanged;

        public BaseBackgroundTask(bool reportProgress, bool supportsCancellation)
        {
            _worker.WorkerReportsProgress = reportProgress;
            _worker.WorkerSupportsCancellation = supportsCancellation;
            _worker.DoWork += BaseBackgroundTask_DoWork;
            _worker.ProgressChanged += (sender, e) => ProgressChanged?.Invoke(this, e);
            _worker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        public ITaskTarget Target { get; set; }

        public bool CancellationPending
        {
            get { return _worker.CancellationPending; }
        }

        public void Start()
        {
            _worker.RunWorkerAsync();
        }

        public void Cancel()
        {
            _worker.CancelAsync();
        }

        /// <summary>
        /// Hands the progress to the worker while it runs; called outside it (directly or from
        /// another thread), raises ProgressChanged at once.
        /// </summary>
        public void ReportProgress(int percentProgress, object userState)
        {
            if (!_worker.WorkerReportsProgress)
            {
                return;
            }
            if (_worker.IsBusy)
            {
                _worker.ReportProgress(percentProgress, userState);
            }
            else
            {
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(percentProgress, userState));
            }
        }

        protected abstract void BaseBackgroundTask_DoWork(object sender, DoWorkEventArgs e);

        protected abstract void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e);
    }
}
