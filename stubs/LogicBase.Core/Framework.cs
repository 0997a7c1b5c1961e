// Stand-in for the workflow framework's attributes and web types (LogicBase.Framework), which
// cannot be had: only the members that this project uses.
namespace LogicBase.Framework {
    using System;

    /// <summary>
    /// Marks a record whose ToString lists its IncludeInToString properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomToStringAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IncludeInToStringAttribute : Attribute {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class LogTraceExtensionAttribute : Attribute {
    }

    /// <summary>
    /// A web method that a scheduler calls: the service's address and the method's name.
    /// </summary>
    public class WebMethodTarget {
        public string Url;
        public string MethodName;

        public WebMethodTarget() {
        }

        public WebMethodTarget(string url, string methodName) {
            this.Url = url;
            this.MethodName = methodName;
        }
    }
}
