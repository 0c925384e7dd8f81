// Stand-in for the EQU8 anti-cheat client library (equ8.client): no agent runs here, so
// initialisation answers with a failure status and no session, cache or data channel exists.
#pragma warning disable CS8981 // the library names its class in lower case
namespace equ8
{
    public static class client
    {
        public enum equ8_status
        {
            EQU8_OK,
            EQU8_REQUEST_DATA_CHANNEL,
            EQU8_AGENT_TERMINATED,
        }

        public delegate void status_callback(equ8_status status, int error);

        /// <summary>Status answered when no agent can be started; never the success status.</summary>
        private const int NoAgentStatus = -1;

        public static int equ8_client_initialize(status_callback callback)
        {
            return NoAgentStatus;
        }

        public static void equ8_client_deinitialize()
        {
        }

        public static void equ8_client_establish_session(byte[] data, int size)
        {
        }

        public static void equ8_client_close_session()
        {
        }

        /// <summary>No agent keeps caches, so the cache state is always empty.</summary>
        public static ulong equ8_client_invalidate_caches(ulong cacheState)
        {
            return 0;
        }

        /// <summary>No agent asks for a data channel: the request stays empty.</summary>
        public static void easy_get_data_channel_request(ref byte[] request)
        {
            request = null;
        }
    }
}
