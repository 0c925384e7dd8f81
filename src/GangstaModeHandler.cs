/*
 * Keeps one FMOD sound instance per registered player and keeps the playing ones in step. A sound
 * that starts begins at the timeline position of the first instance that is not stopped, or at the
 * last saved position if none is playing. UpdateSound starts or stops a player's sound as isGMode
 * changes, and UnregisterPlayer releases it. Update moves each instance to its player's hip every
 * frame.
 */
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;
using FMODUnity;

public class GangstaModeHandler : GlobalInstance<GangstaModeHandler>
{
	private class PlayerSoundInfo
	{
		public Player m_player;

		public EventInstance m_soundInstance;
	}

	private List<PlayerSoundInfo> m_soundInfos = new List<PlayerSoundInfo>();

	private int m_soundTime;

	public void RegisterNewPlayer(Player player)
	{
		if (player == null)
		{
			return;
		}
		// Every registered player gets an instance even when not in the mode, so UpdateSound can
		// start it later.
		EventInstance soundInstance = RuntimeManager.CreateInstance(player.m_holding.soundEvent);
		PlayerSoundInfo item = new PlayerSoundInfo
		{
			m_player = player,
			m_soundInstance = soundInstance
		};
		m_soundInfos.Add(item);
		if (player.m_holding.isGMode)
		{
			// The two-piece set bonus check becomes the TRI_POLOSKI parameter, set to 1 or 0.
			PlaySound(soundInstance, player.m_characterGearHandler.IsSetBonusActive(Gear.SetBonus.TRI_POLOSKI, 2));
		}
	}

	private int GetCurrentSoundTime()
	{
		for (int i = 0; i < m_soundInfos.Count; i++)
		{
			m_soundInfos[i].m_soundInstance.getPlaybackState(out var state);
			if (state != PLAYBACK_STATE.STOPPED)
			{
				m_soundInfos[i].m_soundInstance.getTimelinePosition(out var position);
				return position;
			}
		}
		// Falls back to the position that was saved when a sound was last stopped through
		// UpdateSound or when the last entry was unregistered.
		return m_soundTime;
	}

	public void UnregisterPlayer(Player player)
	{
		for (int i = 0; i < m_soundInfos.Count; i++)
		{
			if (m_soundInfos[i].m_player == player)
			{
				// The position is saved only when removing the last entry, because otherwise
				// another instance still carries the time.
				if (m_soundInfos.Count == 1)
				{
					m_soundInfos[i].m_soundInstance.getTimelinePosition(out m_soundTime);
				}
				m_soundInfos[i].m_soundInstance.stop(STOP_MODE.IMMEDIATE);
				m_soundInfos[i].m_soundInstance.release();
				m_soundInfos.RemoveAt(i);
				break;
			}
		}
	}

	private void PlaySound(EventInstance soundInstance, bool tripol = false)
	{
		m_soundTime = GetCurrentSoundTime();
		soundInstance.setTimelinePosition(m_soundTime);
		soundInstance.setParameterValue("TRI_POLOSKI", tripol ? 1f : 0f);
		soundInstance.start();
	}

	public void UpdateSound(Player player)
	{
		int num = -1;
		for (int i = 0; i < m_soundInfos.Count; i++)
		{
			if (m_soundInfos[i].m_player == player)
			{
				num = i;
				break;
			}
		}
		if (num == -1)
		{
			return;
		}
		if (player.m_holding.isGMode)
		{
			PlaySound(m_soundInfos[num].m_soundInstance, player.m_characterGearHandler.IsSetBonusActive(Gear.SetBonus.TRI_POLOSKI, 2));
			return;
		}
		// Saving the position before stopping lets the next PlaySound resume from here if no other
		// instance is playing.
		m_soundInfos[num].m_soundInstance.getTimelinePosition(out m_soundTime);
		m_soundInfos[num].m_soundInstance.stop(STOP_MODE.IMMEDIATE);
	}

	private void Update()
	{
		int i = 0;
		for (int count = m_soundInfos.Count; i < count; i++)
		{
			// Each instance is placed at its player's hip, so the sound is heard in 3D from that
			// player.
			m_soundInfos[i].m_soundInstance.set3DAttributes(RuntimeUtils.To3DAttributes(m_soundInfos[i].m_player.m_hip.transform.position));
		}
	}
}
