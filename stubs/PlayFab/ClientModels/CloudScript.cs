// Stand-in for the PlayFab SDK's client models of cloud script calls.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        public string FunctionName;
        public object FunctionResult;
        public List<LogStatement> Logs;
    }

    public class LogStatement
    {
        public string Message;
    }
}
