/*
 * Holds the state shared by every networked player. This covers identity (name, index, group,
 * colour), health with downed and dead flags, aim and movement values, kill and death counters,
 * and a PlayerState flag set. Blessings and curses live in a private TABGPlayerCurseManager, and
 * the blessing and curse methods forward to it. Most other methods are plain setters called as
 * network updates arrive. Subclasses supply position and player-object handling through the two
 * abstract methods.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Landfall.Network
{
    public abstract class TABGPlayerBase
    {

        public TABGPlayerState PlayerState { get; private set; }
        public bool IsDev { get; private set; }

        public float DownTimeStamp { get; private set; }

        public bool HasDropped { get; protected set; }

        public bool Inited { get; private set; }
        public bool IsDead { get; private set; }
        public bool IsDowned { get; private set; }

        public byte PlayerIndex { get; private set; }

        public byte GroupIndex { get; protected set; }

        public string PlayerName { get; private set; }

        public int ColourIndex { get; private set; }

        public GameObject PlayerObject { get; protected set; }

        public Vector3 PlayerPosition { get; protected set; }
        public Vector2 PlayerRotation { get; private set; }

        public Vector3 MovementDirection { get; private set; }

        public bool IsADS { get; private set; }
        
        public int WeaponType { get; private set; }

        public byte MovementType { get; private set; }

        public float Health { get; private set; }

        public string PhotonServerPlayerID { private set; get; }

        public byte NumberOfKills { get; private set; }
        public byte NumberOfDeaths { get; private set; }

        private TABGPlayerCurseManager CurseManager { get; set; }

        public TABGPlayerBase(string pName, byte playerIndex, bool isDev,int colourindex)
        {
            this.PlayerName = pName;
            // A null name is replaced with an empty string, so later concatenations such as the
            // log in SetPhotonServerName never see null.
            if (this.PlayerName == null) this.PlayerName = string.Empty;
            this.PlayerIndex = playerIndex;
            this.ColourIndex = colourindex;


            this.Health = 100f;
            this.WeaponType = int.MaxValue;
            this.Inited = false;
            this.HasDropped = false;
            this.PlayerState = TABGPlayerState.None;
            this.IsDev = isDev;
            this.CurseManager = new TABGPlayerCurseManager();
        }


        public int[] GetBlessings() => CurseManager.GetBlessings();
        public List<int> GetCurses() =>  CurseManager.GetCurses();

        public int HasBlessingInBag(int blessing)
        {
            return CurseManager.HasBlessingsInBag(blessing);
        }

        public void AddBlessingToInventory(int blessingIndex)
        {
            CurseManager.AddBlessingInBag(blessingIndex);
        }

        public void RemoveBlessingFromBag(int blessing)
        {
            CurseManager.RemoveBlessingFromBag(blessing);
        }

        public void ReplaceBlessings(int b1,int b2,int b3)
        {
            CurseManager.ReplaceBlessings(b1, b2, b3);
        }

        public void AddBlessing(int index, int newblessing)
        {
            CurseManager.AddBlessing(index,newblessing);
        }


        public void AddCurse(int newCurse)
        {
            CurseManager.AddCurse(newCurse);
        }
        public void RemoveCurse(int curse)
        {
            CurseManager.RemoveCurse(curse);
        }

        public bool HasCurses()
        {
            // A player has curses when the manager's curse list has at least one entry.
            return CurseManager.GetCurses().Count > 0;
        }

        public void Dropped()
        {
            this.HasDropped = true;
        }

        public void Revive()
        {
            // Reviving clears only the downed flag and sets health to 15. IsDead is left as it is.
            this.Health = 15f;
            this.IsDowned = false;
        }

        public void Kill()
        {
            // Marks the player dead, counts the death, and overwrites all three blessing slots
            // with -1. NumberOfDeaths is a byte, so in an unchecked context it wraps from 255 back
            // to 0.
            this.IsDead = true;
            this.NumberOfDeaths++;
            this.CurseManager.ReplaceBlessings(-1, -1, -1);
        }

        public void SetPhotonServerName(string name)
        {
            this.PhotonServerPlayerID = name;
            Debug.Log("Setting PhotonID for player: " + this.PlayerName + " To: " + this.PhotonServerPlayerID);
        }

        protected void UnInit()
        {
            this.Inited = false;
        }

        public void SetInited()
        {
            this.Inited = true;
        }

        public void AddKill()
        {
            // Like NumberOfDeaths, this byte counter wraps to 0 after 255 in an unchecked context.
            this.NumberOfKills++;
        }

        public void ResetKills()
        {
            NumberOfKills = 0;
        }

        public void UpdateRotation(Vector2 rot)
        {
            PlayerRotation = rot;
        }

        public void ChangeWeaponType(int weaponType)
        {
            this.WeaponType = weaponType;
        }

        public void UpdateHealth(float newHealth)
        {
            Health = newHealth;
         
        }

        public void Down()
        {
            // Going down sets health back to 100 and records Time.time in DownTimeStamp, so
            // readers can measure how long the player has been down.
            this.IsDowned = true;
            Health = 100;
            DownTimeStamp = Time.time;
        }

        public void Respawn()
        {
            // Respawn clears both flags but leaves health, kills and deaths unchanged.
            this.IsDowned = false;
            this.IsDead = false;
        }
        public void UpdateIndex(byte newIndex)
        {
            this.PlayerIndex = newIndex;
        }

        public void UpdateGroupIndex(byte newIndex) => GroupIndex = newIndex;
       
        public void UpdateMovementType(byte movement)
        {
            MovementType = movement;
        }


        public void UpdateMovementDirection(Vector3 moveDir)
        {
            this.MovementDirection = moveDir;
        }

        public void ChangeAimDownSightState(bool ads)
        {
            this.IsADS = ads;
        }

        public void TakeDamage(float dmg)
        {
            // Health is reduced without clamping, so it can go below zero. UpdateHealth overwrites
            // the value instead of subtracting.
            Health -= dmg;
        }

        public void BuffThisDude()
        {
            // The OR adds the Buff flag and keeps any flags already set, whereas UpdatePlayerState
            // replaces the whole set.
            PlayerState |= TABGPlayerState.Buff;
        }

        public void TranscendThisDude()
        {
            PlayerState |= TABGPlayerState.Transcended;
        }

        public void UpdatePlayerState(TABGPlayerState playerState)
        {
            PlayerState = playerState;
        }


        public abstract void UpdatePosition(Vector3 pos);
        public abstract void UpdateObject(GameObject playerObject);
    }
}
