/*
 * The server regions. The region list from the title data maps each region's name to its address;
 * the first region is the default and Test has a built-in backup address.
 */
public enum Region
{
	Test
}
