/*
 * The matchmaking steps the waiting screen shows: searching, created a match, joined a match.
 */
public enum JoinState
{
	Searching,
	Created,
	Joined
}
