/*
 * Extends the base player with client-side data: team index, a colour looked up once from the
 * colour database together with its hex string, an impostor flag, gear data, and driving state
 * with the current car. It also keeps references to the player's GameObject, NetworkPlayer
 * component and hip transform. A position update is accepted at most once per Time.time value, and
 * that same timestamp drives TimeSinceLastPackage.
 */
using UnityEngine;

namespace Landfall.Network
{
    public class TABGPlayerClient : TABGPlayerBase
    {
        public NetworkPlayer NetworkPlayerHandler { get; private set; }
        public byte PlayerTeamIndex { get; private set; }


        public Vector3 PlayerPositionDelta { get; private set; }

        public Transform PlayerHip { get; private set; }
        public bool IsDriving { get; private set; }
        public TABGCarClient CurrentCar { get; private set; }
        public int[] GearData { get; private set; }
        public float SinceLastPackageRecieved { get; private set; }
      
        public Color Colour { get; private set; }
        public string ColourAsHex { get; private set; }
        public bool IsImpostor { get; private set; }
        public TABGPlayerClient(string pName, byte playerIndex,byte groupIndex, bool dev, int colour) : base(pName, playerIndex, dev, colour) 
        {
            this.GroupIndex = groupIndex;
            // byte.MaxValue marks the team index as not yet assigned, which lets
            // SetPlayerTeamIndex tell the first assignment apart from a later change.
            PlayerTeamIndex = byte.MaxValue;
            Colour = TABGColourDatabase.Instance.GetColourByIndex(colour);
            ColourAsHex = ColorUtility.ToHtmlStringRGB(Colour);
        }

        public void MakeImpostor()
        {
            IsImpostor = true;
        }


        public void ResetImpostor()
        {
            IsImpostor = false;
        }

        public void AssignGearData(int[] data)
        {
            GearData = data;
        }

        public void UpdateDrivingState(bool driving, TABGCarClient currentCar)
        {
            IsDriving = driving;
            CurrentCar = currentCar;
        }

        public void SetPlayerTeamIndex(byte playerTeamIndex)
        {
            // A change from one assigned team to a different one is logged as an error but still
            // applied. Setting the same index again, or assigning for the first time, is silent.
            if(this.PlayerTeamIndex != byte.MaxValue && this.PlayerTeamIndex != playerTeamIndex)
            {
                Debug.LogError("TeamIndex is changed for player: " + this.PlayerName  + " From teamIndex: " + this.PlayerTeamIndex + " To: " + playerTeamIndex);
            }
            this.PlayerTeamIndex = playerTeamIndex;
        }

        private float TimeOfLastPackage = 0f;

        public override void UpdatePosition(Vector3 pos)
        {
            // Time.time stays fixed within a frame, so only the first position received in a frame
            // is kept and later ones in that frame are ignored.
            if (Time.time == TimeOfLastPackage) return;

            TimeOfLastPackage = Time.time;

            PlayerPosition = pos;
        }

        public override void UpdateObject(GameObject playerObject)
        {
            this.PlayerObject = playerObject;
            
            this.NetworkPlayerHandler = this.PlayerObject.FetchComponent<NetworkPlayer>();
            this.PlayerHip = this.PlayerObject.GetComponentInChildren<Hip>().transform;
        }



        private GameObject m_DebugObject;
        public void ShowDebug()
        {
            this.m_DebugObject.SetActive(true);
            this.m_SlowDebugObject.SetActive(true);
        }


        public void HideDebug()
        {
            this.m_DebugObject.SetActive(false);
            this.m_SlowDebugObject.SetActive(false);
        }

        public float TimeSinceLastPackage()
        {
            // Before any position has been accepted, TimeOfLastPackage is 0, so this returns the
            // full Time.time since startup.
            return Time.time - TimeOfLastPackage;
        }
        private GameObject m_SlowDebugObject;

    }

}
