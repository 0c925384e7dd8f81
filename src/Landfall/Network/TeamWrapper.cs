/*
 * Tracks one team's members, kill count and remaining lives, and rebuilds a short team name
 * whenever membership changes.
 */
namespace Landfall.Network
{
	using System.Collections.Generic;
	using System.Linq;

	public class TeamWrapper
	{
		#region Properties
		public List<TABGPlayerClient> PlayersInTeam { get; private set; }
		public byte TeamIndex { get; private set; }
		public int Kills { get; private set; }
		public int LivesLeft { get; private set; }
		public string TeamName { get; private set; }
		#endregion

		#region Constructor
		public TeamWrapper(byte index)
		{
			this.TeamIndex = index;
			this.PlayersInTeam = new List<TABGPlayerClient>();
		}
		#endregion

		#region Add/Remove
		public void AddPlayerToTeam(TABGPlayerClient client)
		{
			this.PlayersInTeam.Add(client);
			this.UpdateTeamName();
		}

		public void RemovePlayerFromTeam(TABGPlayerClient client)
		{
			if (this.PlayersInTeam.Contains(client))
			{
				// Only the first matching entry is removed, so a client added twice stays listed
				// once.
				this.PlayersInTeam.Remove(client);
			}

			this.UpdateTeamName();
		}

		public void SetLives(int lives)
		{
			this.LivesLeft = lives;
		}

		public void AddKill()
		{
			this.Kills++;
		}

		public void AddDeath()
		{
			// Lives set to int.MaxValue mean unlimited lives, so deaths never count against them.
			if (this.LivesLeft == int.MaxValue)
			{
				return;
			}
			this.LivesLeft--;
		}
		#endregion

		#region Team name
		/// <summary>
		/// Joins the first two characters of each player name, sorted so join order doesn't matter,
		/// using "AB" for names shorter than two characters; for example, Zed, Amy and B give
		/// "AmABZe".
		/// </summary>
		private void UpdateTeamName()
		{
			this.TeamName = string.Empty;
			List<string> teamNames = this.PlayersInTeam.Select((p) => p.PlayerName).ToList();
			teamNames.Sort();

			foreach (string name in teamNames)
			{
				if (name.Length < 2)
				{
					this.TeamName += "AB";
				}
				else
				{
					this.TeamName += name.Substring(0, 2);
				}
			}

		}
		#endregion
	}
}
