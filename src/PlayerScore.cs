/// <summary>
/// Plain name-and-score pair used both for locally stored and for server-returned high scores.
/// </summary>
public class PlayerScore
{
    public string Name;
    public int Score;

    private PlayerScore()
    {
        
    }

    public PlayerScore(string name, int score)
    {
        Name = name;
        Score = score;
    }
}
