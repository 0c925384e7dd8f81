// Stand-in for the PlayFab SDK's client models of sign-in, title data and player data.
using System.Collections.Generic;
using System.Text.Json;

namespace PlayFab.ClientModels
{
    public class LoginWithSteamRequest
    {
        public string SteamTicket;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetUserDataRequest
    {
        public List<string> Keys;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    /// <summary>
    /// Only Public is defined in this stub; the SDK's enum also has Private.
    /// </summary>
    public enum UserDataPermission
    {
        Public,
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
        public string ToJson() => JsonSerializer.Serialize(this, new JsonSerializerOptions { IncludeFields = true });
    }
}
