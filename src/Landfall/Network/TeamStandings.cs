/*
 * Keeps the teams of a match, at most one entry per team index, together with the kill target and
 * the lives each team starts with. AddTeam returns the existing entry for a known index. InitLives
 * applies lives only to teams already present. GetTopTeams ranks teams by kills.
 */
namespace Landfall.Network
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	public class TeamStandings
	{
		private List<TeamWrapper> teams;
		public int NumberOfLives { get; private set; }
		public ushort KillsToWin { get; private set; }

		public TeamStandings()
		{
			this.teams = new List<TeamWrapper>();
		}

		public void InitKillsToWin(ushort kills)
		{
			this.KillsToWin = kills;
		}

		public void InitLives(int lives)
		{
			this.NumberOfLives = lives;
			for (int i = teams.Count, j = 0; j < i; j++)
			{
				teams[j].SetLives(NumberOfLives);
			}
		}

		public TeamWrapper AddTeam(byte t)
		{
			TeamWrapper teamWithIndex = GetTeamWithIndex(t);
			if (teamWithIndex != null)
			{
				return teamWithIndex;
			}

			teamWithIndex = new TeamWrapper(t);
			this.teams.Add(teamWithIndex);
			return teamWithIndex;
		}

		public void RemoveTeam(byte t)
		{
			TeamWrapper teamWithIndex = GetTeamWithIndex(t);

			if (teamWithIndex != null)
			{
				this.teams.Remove(teamWithIndex);
			}
		}

		public TeamWrapper GetTeamWithIndex(byte index)
		{
			return this.teams.Find(t => t.TeamIndex == index);
		}

		public int GetNumberOfTeams()
		{
			return this.teams.Count;
		}

		/// <summary>
		/// Sorts a copy by kills, highest first; equal kills keep insertion order. localTeam is the
		/// 1-based rank of localTeamIndex, or the team count if absent. Example: with 5 teams, the
		/// local team third, and nrOfTopTeams 3, three teams are returned and localTeam is 3.
		/// </summary>
		public List<TeamWrapper> GetTopTeams(int nrOfTopTeams, int localTeamIndex, out int localTeam)
		{
			List<TeamWrapper> list = this.teams.OrderByDescending(t => t.Kills).ToList();
			int num = list.Count;
			localTeam = list.Count;
			for (int i = 0; i < num; i++)
			{
				if (list[i].TeamIndex == localTeamIndex)
				{
					localTeam = i + 1;
					break;
				}
			}

			List<TeamWrapper> list2 = new List<TeamWrapper>();
			int num2 = nrOfTopTeams;
			if (num2 >= num)
			{
				num2 = num;
			}

			for (int j = 0; j < num2; j++)
			{
				list2.Add(list[j]);
			}

			return list2;
		}
	}
}
