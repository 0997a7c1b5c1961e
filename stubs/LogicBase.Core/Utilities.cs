// Stand-in for the workflow engine's run status and work queue (LogicBase.Core.Utilities), which
// cannot be had: kept in memory, with only the members that this project uses.
namespace LogicBase.Core.Utilities {
    using System;
    using System.Collections.Generic;
    using LogicBase.Core.Data;

    public class CurrentProjectHolder {
        private static readonly CurrentProjectHolder instance = new CurrentProjectHolder();

        public static CurrentProjectHolder GetInstance() {
            return instance;
        }

        public AbstractOrchestrationProject Project { get; set; }
    }

    public class WorkStatus {
        public const string Running = "Running";
        public const string TimedOut = "TimedOut";

        public string TrackingId;
        public string ProcessId;
        public string Status;
        internal IOrchestrationData Data;
    }

    public class WorkStatusServiceFactory {
        private static readonly WorkStatusService service = new WorkStatusService();

        public static WorkStatusService GetService() {
            return service;
        }
    }

    public class WorkStatusService {
        private readonly Dictionary<string, WorkStatus> runs = new Dictionary<string, WorkStatus>();

        /// <summary>
        /// The run's status, or null for an unknown tracking id.
        /// </summary>
        public WorkStatus Retrieve(string trackingId) {
            WorkStatus status;
            lock (runs) {
                runs.TryGetValue(trackingId, out status);
            }
            return status;
        }

        internal WorkStatus Add(IOrchestrationData data) {
            WorkStatus status = new WorkStatus();
            status.TrackingId = Guid.NewGuid().ToString();
            status.ProcessId = Guid.NewGuid().ToString();
            status.Status = WorkStatus.Running;
            status.Data = data;
            lock (runs) {
                runs.Add(status.TrackingId, status);
            }
            return status;
        }
    }

    public class WorkflowTaskResult {
        public string TaskId;
        public string Name;
        public string TrackingId;
        internal string ServiceId;
        internal DateTime Due;
    }

    public class WorkQueueFactory {
        private static readonly ServiceQueue queue = new ServiceQueue();

        public static ServiceQueue GetQueue() {
            return queue;
        }
    }

    /// <summary>
    /// The open tasks of every run.
    /// </summary>
    public class ServiceQueue {
        private readonly List<WorkflowTaskResult> tasks = new List<WorkflowTaskResult>();

        public WorkflowTaskResult[] GetCurrentWorkflowTasks(string serviceId, string trackingId) {
            lock (tasks) {
                return tasks.FindAll(t => t.ServiceId == serviceId && t.TrackingId == trackingId).ToArray();
            }
        }

        public string[] GetCurrentWorkflowTaskIDs(string serviceId, string trackingId) {
            return Array.ConvertAll(GetCurrentWorkflowTasks(serviceId, trackingId), t => t.TaskId);
        }

        internal void Open(string serviceId, string trackingId, string name, DateTime due) {
            WorkflowTaskResult task = new WorkflowTaskResult();
            task.TaskId = Guid.NewGuid().ToString();
            task.Name = name;
            task.TrackingId = trackingId;
            task.ServiceId = serviceId;
            task.Due = due;
            lock (tasks) {
                tasks.Add(task);
            }
        }

        internal WorkflowTaskResult[] CloseTimedOut(DateTime now) {
            lock (tasks) {
                List<WorkflowTaskResult> closed = tasks.FindAll(t => t.Due <= now);
                tasks.RemoveAll(t => t.Due <= now);
                return closed.ToArray();
            }
        }
    }
}
