// Stand-in for the workflow framework's data handling (LogicBase.Core.Data), which cannot be had:
// only the members that this project uses.
namespace LogicBase.Core.Data {
    using System;

    /// <summary>
    /// What the workflow engine asks of a data type: its type, and a new record or empty list.
    /// </summary>
    public interface IDataHandler {
        Type DataType { get; }
        object CreateNew(bool array);
    }

    public interface IMultipleValueDataHandler : IDataHandler {
    }

    public abstract class AbstractDataHandler : IDataHandler {
        public abstract Type DataType { get; }
        public abstract object CreateNew(bool array);
        protected abstract bool CanConvertFrom(Type t);
    }

    public interface IOrchestrationData {
    }

    /// <summary>
    /// The data of one workflow run; the engine keeps it with the run.
    /// </summary>
    public class OrchestrationData : IOrchestrationData {
        public OrchestrationData(bool first, bool second) {
        }
    }
}
