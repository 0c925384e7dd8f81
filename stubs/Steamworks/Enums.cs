// Stand-in for the Steamworks.NET enums that the code names.
using System;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
    }

    public enum EChatEntryType
    {
        k_EChatEntryTypeChatMsg = 1,
    }

    [Flags]
    public enum EFriendFlags
    {
        k_EFriendFlagImmediate = 0x04,
    }

    public enum ELobbyType
    {
        k_ELobbyTypePrivate = 0,
    }
}
