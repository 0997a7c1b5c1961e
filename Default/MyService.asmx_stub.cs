/*
 * Exposes a workflow project through web methods: starting a run, returning its tracking and
 * process IDs, processing timeouts and escalations, auto-starting, and reading status and current
 * tasks by tracking ID. Each web method first gets the execution engine. The task queries read the
 * service ID from a shared project holder. CheckAutoStart goes through CurrentProject, which loads
 * the project into that holder from a workflow file in the application's base directory the first
 * time the holder is empty.
 */
namespace Default {
    using LogicBase.Core;
    using LogicBase.Core.Data;
    using LogicBase.Core.Models.Workflow;
    using LogicBase.Core.Utilities;
    using LogicBase.Framework;
    using System;
    using System.IO;
    using System.Web.Services;
    
    
    [WebServiceAttribute(Namespace="www.transparentlogic.com")]
    public class MyService : WebService {
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual string Execute() {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            // A new orchestration data object is built for every call, so separate runs never
            // share one.
            IOrchestrationData _data = new OrchestrationData(false, true);
            // Starts the component model named "Primary" and hands the engine's result string
            // straight back.
            return _engine.Start(_data, "Primary");
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public TrackingIDAndProcessID ExecuteAndReturnPID() {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            IOrchestrationData _data = new OrchestrationData(false, true);
            // Same start as Execute, but the engine returns a holder with both the tracking ID and
            // the report process ID.
            TrackingIDProcessIDResultHolder resultHolder = _engine.StartAndReturnAllIDs(_data, "Primary");
            // The report process ID is stored in the struct's ProcessID field.
            return new TrackingIDAndProcessID(resultHolder.WorkflowTrackingID, resultHolder.ReportProcessID);
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual bool CheckTimeoutsAndEscalations() {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            // The result is whatever the engine reports after processing due timeouts and
            // escalations.
            return _engine.ProcessTimeoutsAndEscalations();
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual WorkStatus TrackStatus(string workflowTrackingId) {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            // Status is looked up by tracking ID in the status service from the factory, not in
            // the engine.
            return WorkStatusServiceFactory.GetService().Retrieve(workflowTrackingId);
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual WorkflowTaskResult[] GetCurrentWorkflowTasks(string workflowTrackingId) {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            ServiceQueue queue = WorkQueueFactory.GetQueue();
            // Tasks are matched on the project's service ID together with the tracking ID. The
            // project is read straight from the holder, not through CurrentProject.
            return queue.GetCurrentWorkflowTasks(CurrentProjectHolder.GetInstance().Project.ProjectSetupData.ServiceId, workflowTrackingId);
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual String[] GetCurrentWorkflowTaskIDs(String workflowTrackingId) {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            ServiceQueue queue = WorkQueueFactory.GetQueue();
            return queue.GetCurrentWorkflowTaskIDs(CurrentProjectHolder.GetInstance().Project.ProjectSetupData.ServiceId, workflowTrackingId);
        }
        
        [WebMethod()]
        [LogTraceExtension()]
        public virtual bool CheckAutoStart() {
            WorkflowExecutionEngine _engine = WorkflowExecutionEngine.GetEngine();
            ISingleEntryPointComponentModel model = ((ISingleEntryPointComponentModel)(this.CurrentProject.GetPrimaryComponentModel()));
            // Only an initial component that supports auto-start is started. Any other kind throws
            // instead of returning false.
            if ((model.InitialComponent is IAutoStartWorkflowComponent)) {
                IAutoStartWorkflowComponent autoStart = ((IAutoStartWorkflowComponent)(model.InitialComponent));
                IOrchestrationData _data = new OrchestrationData(false, true);
                return autoStart.StartWorkflow(_data);
            }
            else {
                throw new Exception("initial component is not an IAutoStartWorkflowComponent");
            }
        }
        
        /// <summary>
        /// Loads the project into the shared holder only while it is empty. Later reads from any
        /// service instance reuse the same project.
        /// </summary>
        public WorkflowProject CurrentProject {
            get {
                if ((CurrentProjectHolder.GetInstance().Project == null)) {
                    CurrentProjectHolder.GetInstance().Project = AbstractOrchestrationProject.OpenProject(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DRARIREL_CHANGEV2.Workflow_26_4_2010_13_321.Workflow")));
                }
                return ((WorkflowProject)(CurrentProjectHolder.GetInstance().Project));
            }
        }
        
        /// <summary>
        /// Return shape for ExecuteAndReturnPID. The constructor's reportProcessID argument fills
        /// ProcessID.
        /// </summary>
        public struct TrackingIDAndProcessID {
            
            public string WorkflowTrackingID;
            
            public string ProcessID;
            
            public TrackingIDAndProcessID(string workflowTrackingID, string reportProcessID) {
                this.WorkflowTrackingID = workflowTrackingID;
                this.ProcessID = reportProcessID;
            }
        }
    }
}
