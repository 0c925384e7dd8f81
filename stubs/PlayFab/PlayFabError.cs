// Stand-in for the PlayFab SDK's PlayFabError: what a failed call answers.
namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        private readonly string m_ApiEndpoint;

        internal PlayFabError(string apiEndpoint, string errorMessage)
        {
            m_ApiEndpoint = apiEndpoint;
            ErrorMessage = errorMessage;
        }

        public string GenerateErrorReport() => m_ApiEndpoint + ": " + ErrorMessage;
    }
}
