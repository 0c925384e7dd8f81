/*
 * What a map-marker message does, as one byte: Add (0, followed by position and normal) or Remove (1),
 * the numbers PhotonServerHandler.ClientAddMarker and ClientRemoveMarker write.
 */
public enum MarkerActionType : byte
{
	Add = 0,
	Remove = 1
}
