/*
 * Plays interface sounds as FMOD one-shots at this object's position. Each public method plays
 * exactly one of the configured event paths, which makes the methods easy to hook to UI or game
 * events. None of them checks whether its path is set.
 */
using UnityEngine;
using FMODUnity;

public class InterfaceSoundHandler : MonoBehaviour
{
    /// <summary>
    /// EventRef lets the inspector choose an FMOD event; the stored string is that event's path.
    /// </summary>
    [EventRef]
    public string disconnectSound;

    [EventRef]
    public string youPlacedMarkerSound;

    [EventRef]
    public string otherPlacedMarkerSound;

    [EventRef]
    public string removeMarkerSound;

    /// <summary>
    /// Team and match-result cues; the fields below cover inventory, equipment, joining and menu
    /// feedback.
    /// </summary>
    [EventRef]
    public string teamMateDownedSound;

    [EventRef]
    public string teamMateRevivedSound;

    [EventRef]
    public string youLoseSound;

    [EventRef]
    public string youWinSound;

    [EventRef]
    public string inventoryDropSound;

    [EventRef]
    public string equipArmorSound;

    [EventRef]
    public string equipAttachmentSound;

    [EventRef]
    public string equipWeaponSound;

    [EventRef]
    public string inventoryPickUpSound;

    [EventRef]
    public string inventoryPutDownSound;

    [EventRef]
    public string joinMatchSound;

    [EventRef]
    public string menuBlipSound;

    [EventRef]
    public string menuBloopSound;

    [EventRef]
    public string reloadUISound;

    /// <summary>
    /// Every Play method passes the same position and the same two 1f arguments; only the event
    /// path differs.
    /// </summary>
    public void PlayDisconnectSound()
    {
        RuntimeManager.PlayOneShot(this.disconnectSound, base.transform.position, 1f, 1f);
    }
    public void PlayYourMarkerSound()
    {
        RuntimeManager.PlayOneShot(this.youPlacedMarkerSound, base.transform.position, 1f, 1f);
    }
    public void PlayOtherMarkerSound()
    {
        RuntimeManager.PlayOneShot(this.otherPlacedMarkerSound, base.transform.position, 1f, 1f);
    }
    public void PlayRemoveMarkerSound()
    {
        RuntimeManager.PlayOneShot(this.removeMarkerSound, base.transform.position, 1f, 1f);
    }
    public void PlayTeamMateDownSound()
    {
        RuntimeManager.PlayOneShot(this.teamMateDownedSound, base.transform.position, 1f, 1f);
    }

    public void PlayTeamMateRevivedSound()
    {
        RuntimeManager.PlayOneShot(this.teamMateRevivedSound, base.transform.position, 1f, 1f);
    }

    public void PlayYouLoseSound()
    {
        RuntimeManager.PlayOneShot(this.youLoseSound, base.transform.position, 1f, 1f);
    }

    public void PlayYouWinSound()
    {
        RuntimeManager.PlayOneShot(this.youWinSound, base.transform.position, 1f, 1f);
    }

    public void PlayInventoryDropSound()
    {
        RuntimeManager.PlayOneShot(this.inventoryDropSound, base.transform.position, 1f, 1f);
    }

    public void PlayEquipArmorSound()
    {
        RuntimeManager.PlayOneShot(this.equipArmorSound, base.transform.position, 1f, 1f);
    }

    public void PlayEquipAttachmentSound()
    {
        RuntimeManager.PlayOneShot(this.equipAttachmentSound, base.transform.position, 1f, 1f);
    }
    public void PlayEquipWeaponSound()
    {
        RuntimeManager.PlayOneShot(this.equipWeaponSound, base.transform.position, 1f, 1f);
    }
    public void PlayInventoryPickUpSound()
    {
        RuntimeManager.PlayOneShot(this.inventoryPickUpSound, base.transform.position, 1f, 1f);
    }
    public void PlayInventoryPutDownSound()
    {
        RuntimeManager.PlayOneShot(this.inventoryPutDownSound, base.transform.position, 1f, 1f);
    }
    public void PlayJoinMatchSound()
    {
        RuntimeManager.PlayOneShot(this.joinMatchSound, base.transform.position, 1f, 1f);
    }

    public void PlayMenuBlipSound()
    {
        RuntimeManager.PlayOneShot(this.menuBlipSound, base.transform.position, 1f, 1f);
    }

    public void PlayMenuBloopSound()
    {
        // The only method here that also writes to the log.
        Debug.Log("Playing bloop sound");

        RuntimeManager.PlayOneShot(this.menuBloopSound, base.transform.position, 1f, 1f);
    }
    public void PlayReloadUISound()
    {
        RuntimeManager.PlayOneShot(this.reloadUISound, base.transform.position, 1f, 1f);
    }
}
