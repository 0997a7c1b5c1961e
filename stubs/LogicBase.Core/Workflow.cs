// Stand-in for the workflow engine's models (LogicBase.Core.Models.Workflow), which cannot be had:
// only the members that this project uses.
namespace LogicBase.Core.Models.Workflow {
    using System;
    using LogicBase.Core.Data;

    public interface ISingleEntryPointComponentModel {
        object InitialComponent { get; }
    }

    public interface IAutoStartWorkflowComponent {
        bool StartWorkflow(IOrchestrationData data);
    }

    public class WorkflowModel : ISingleEntryPointComponentModel {
        public string StartPoint;

        public object InitialComponent { get; set; }
    }

    /// <summary>
    /// A component that opens one task, closed when its timeout passes.
    /// </summary>
    public class TaskComponent {
        public string Name;
        public TimeSpan Timeout;
    }

    public class AutoStartTaskComponent : TaskComponent, IAutoStartWorkflowComponent {
        private readonly string startPoint;

        public AutoStartTaskComponent(string startPoint) {
            this.startPoint = startPoint;
        }

        public bool StartWorkflow(IOrchestrationData data) {
            WorkflowExecutionEngine.GetEngine().Start(data, startPoint);
            return true;
        }
    }

    public class WorkflowProject : AbstractOrchestrationProject {
        private readonly WorkflowModel model;

        public WorkflowProject(WorkflowModel model) {
            this.model = model;
        }

        public WorkflowModel GetPrimaryComponentModel() {
            return model;
        }
    }
}
