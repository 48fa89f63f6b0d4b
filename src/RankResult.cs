/// <summary>
/// One row of a ranking page; playTime is in milliseconds.
/// </summary>
public class RankResult
{
	public short ranking;
	public string userID;
	public int wave;
	public int playTime;
}
