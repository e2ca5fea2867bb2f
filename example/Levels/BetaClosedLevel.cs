//	The level an expired beta ends in: nothing in it
public static class BetaClosedLevel
{
	public static void Build ()
	{
	}
}
