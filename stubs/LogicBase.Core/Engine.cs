// Stand-in for the workflow engine (LogicBase.Core), which cannot be had: a plain in-memory engine
// with only the members that this project uses. Runs and tasks live as long as the process.
namespace LogicBase.Core {
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using LogicBase.Core.Data;
    using LogicBase.Core.Models.Workflow;
    using LogicBase.Core.Utilities;

    public class WorkflowExecutionEngine {
        private static readonly WorkflowExecutionEngine engine = new WorkflowExecutionEngine();

        /// <summary>
        /// The process's engine; opens the one *.Workflow project of the application's base
        /// directory when no project is held yet.
        /// </summary>
        public static WorkflowExecutionEngine GetEngine() {
            CurrentProjectHolder holder = CurrentProjectHolder.GetInstance();
            lock (holder) {
                if (holder.Project == null) {
                    string file = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.Workflow").Single();
                    holder.Project = AbstractOrchestrationProject.OpenProject(new FileInfo(file));
                }
            }
            return engine;
        }

        public string Start(IOrchestrationData data, string startPoint) {
            return StartAndReturnAllIDs(data, startPoint).WorkflowTrackingID;
        }

        /// <summary>
        /// Starts a run at the start point: the initial component opens its task in the work
        /// queue under the project's service id and the run's tracking id.
        /// </summary>
        public TrackingIDProcessIDResultHolder StartAndReturnAllIDs(IOrchestrationData data, string startPoint) {
            WorkflowProject project = (WorkflowProject)CurrentProjectHolder.GetInstance().Project;
            WorkflowModel model = project.GetPrimaryComponentModel();
            if (startPoint != model.StartPoint) {
                throw new ArgumentException("unknown start point: " + startPoint);
            }
            WorkStatus status = WorkStatusServiceFactory.GetService().Add(data);
            TaskComponent task = (TaskComponent)model.InitialComponent;
            WorkQueueFactory.GetQueue().Open(project.ProjectSetupData.ServiceId, status.TrackingId, task.Name, DateTime.Now + task.Timeout);
            return new TrackingIDProcessIDResultHolder(status.TrackingId, status.ProcessId);
        }

        /// <summary>
        /// Closes every open task whose timeout has passed and marks its run timed out.
        /// </summary>
        public bool ProcessTimeoutsAndEscalations() {
            WorkflowTaskResult[] closed = WorkQueueFactory.GetQueue().CloseTimedOut(DateTime.Now);
            foreach (WorkflowTaskResult task in closed) {
                WorkStatusServiceFactory.GetService().Retrieve(task.TrackingId).Status = WorkStatus.TimedOut;
            }
            return closed.Length > 0;
        }
    }

    public class TrackingIDProcessIDResultHolder {
        public readonly string WorkflowTrackingID;
        public readonly string ReportProcessID;

        public TrackingIDProcessIDResultHolder(string workflowTrackingID, string reportProcessID) {
            this.WorkflowTrackingID = workflowTrackingID;
            this.ReportProcessID = reportProcessID;
        }
    }

    public class ProjectSetupData {
        public string ServiceId;
    }

    public abstract class AbstractOrchestrationProject {
        public ProjectSetupData ProjectSetupData = new ProjectSetupData();

        /// <summary>
        /// Reads a project file: one WorkflowProject element whose attributes give the service
        /// id, the start point, the initial task's name and timeout, and whether the workflow
        /// starts by itself.
        /// </summary>
        public static AbstractOrchestrationProject OpenProject(FileInfo file) {
            XmlDocument document = new XmlDocument();
            document.Load(file.FullName);
            XmlElement element = document.DocumentElement;
            WorkflowModel model = new WorkflowModel();
            model.StartPoint = element.GetAttribute("StartPoint");
            TaskComponent task = bool.Parse(element.GetAttribute("AutoStart")) ? new AutoStartTaskComponent(model.StartPoint) : new TaskComponent();
            task.Name = element.GetAttribute("InitialTask");
            task.Timeout = TimeSpan.Parse(element.GetAttribute("Timeout"));
            model.InitialComponent = task;
            WorkflowProject project = new WorkflowProject(model);
            project.ProjectSetupData.ServiceId = element.GetAttribute("ServiceId");
            return project;
        }
    }
}
