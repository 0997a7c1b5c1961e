/*
 * Tests a workflow web service against a project held process-wide: tests use the shipped project
 * unless they write a temporary project file and install it, and Dispose clears the holder
 * afterwards. The service starts runs, reports status and open tasks by tracking id, closes tasks
 * past their timeout and auto-starts workflows, while a second service names the web method to
 * call for the periodic checks.
 */
namespace Tests {
    using System;
    using System.IO;
    using System.Web;
    using Default;
    using LogicBase.Core;
    using LogicBase.Core.Utilities;
    using LogicBase.Framework;
    using Xunit;

    public class WorkflowServiceTests : IDisposable {
        /// <summary>
        /// xUnit makes a new instance for each test, so each gets its own service while the project
        /// holder stays shared.
        /// </summary>
        private readonly MyService service = new MyService();

        // The next call opens the shipped project again.
        public void Dispose() {
            // Clearing the shared holder keeps a project installed by UseProject from leaking into
            // later tests.
            CurrentProjectHolder.GetInstance().Project = null;
        }

        private static void UseProject(string timeout, bool autoStart) {
            string file = Path.GetTempFileName();
            // Concatenating the bool writes "True" or "False" into AutoStart; the timeout is
            // written as an hours:minutes:seconds span.
            File.WriteAllText(file, "<WorkflowProject ServiceId=\"test\" StartPoint=\"Primary\" InitialTask=\"Revisar\" Timeout=\""
                + timeout + "\" AutoStart=\"" + autoStart + "\" />");
            // This replaces the holder's project, so later service calls in the same test use this
            // file.
            CurrentProjectHolder.GetInstance().Project = AbstractOrchestrationProject.OpenProject(new FileInfo(file));
        }

        [Fact]
        public void ExecuteOpensTheInitialTaskOfANewRun() {
            string trackingId = service.Execute();
            WorkStatus status = service.TrackStatus(trackingId);
            Assert.Equal(trackingId, status.TrackingId);
            Assert.Equal(WorkStatus.Running, status.Status);
            WorkflowTaskResult task = Assert.Single(service.GetCurrentWorkflowTasks(trackingId));
            Assert.Equal("Analisar Mudanca", task.Name);
            Assert.Equal(trackingId, task.TrackingId);
            Assert.Equal(new[] { task.TaskId }, service.GetCurrentWorkflowTaskIDs(trackingId));
            // Each Execute starts a new run with its own tracking id.
            Assert.NotEqual(trackingId, service.Execute());
        }

        [Fact]
        public void AnUnknownRunHasNoStatusAndNoTasks() {
            // An unknown tracking id gives a null status and empty collections rather than an
            // exception.
            Assert.Null(service.TrackStatus("unknown"));
            Assert.Empty(service.GetCurrentWorkflowTasks("unknown"));
            Assert.Empty(service.GetCurrentWorkflowTaskIDs("unknown"));
        }

        [Fact]
        public void ExecuteAndReturnPIDGivesTheRunsIds() {
            MyService.TrackingIDAndProcessID ids = service.ExecuteAndReturnPID();
            Assert.Equal(ids.ProcessID, service.TrackStatus(ids.WorkflowTrackingID).ProcessId);
        }

        [Fact]
        public void CheckTimeoutsAndEscalationsClosesTasksPastTheirTimeout() {
            // A zero timeout puts the first task past its timeout as soon as the run starts.
            UseProject("00:00:00", false);
            string trackingId = service.Execute();
            // The check returns true when it closed a task; the second call returns false because
            // nothing is left to close.
            Assert.True(service.CheckTimeoutsAndEscalations());
            Assert.Equal(WorkStatus.TimedOut, service.TrackStatus(trackingId).Status);
            Assert.Empty(service.GetCurrentWorkflowTasks(trackingId));
            Assert.False(service.CheckTimeoutsAndEscalations());
        }

        [Fact]
        public void CheckAutoStartStartsOnlyAWorkflowThatStartsByItself() {
            // The shipped project's initial component starts by itself, while the temporary
            // project's does not, so the same call then throws a plain Exception.
            Assert.True(service.CheckAutoStart());
            UseProject("01:00:00", false);
            Exception error = Assert.Throws<Exception>(() => service.CheckAutoStart());
            Assert.Equal("initial component is not an IAutoStartWorkflowComponent", error.Message);
        }

        [Fact]
        public void GetAutoInvokeTargetPointsAtThisApplication() {
            // HttpContext.Current is static for the thread, so the fake request supplies host and
            // port and is reset in finally for other tests.
            HttpContext.Current = new HttpContext(new HttpRequest("AutoInvokeDelegateService.asmx", "http://example.org:8080/workflow/AutoInvokeDelegateService.asmx", ""), new HttpResponse(TextWriter.Null));
            try {
                WebMethodTarget target = new AutoInvokeDelegateService().GetAutoInvokeTarget();
                Assert.StartsWith("http://example.org:8080", target.Url);
                Assert.EndsWith("/WorkflowManagementService.asmx", target.Url);
                // The target keeps the request's scheme, host and port but names the management
                // service endpoint and its timeout check method.
                Assert.Equal("CheckTimeoutsAndEscalations", target.MethodName);
            } finally {
                HttpContext.Current = null;
            }
        }
    }
}
