/*
 * Carries the outcome of adding a score to the local list: NewIndex is null when the score did not
 * place, and NewPlayerScores is the list that Game saves after the name is entered.
 */
using System.Collections.Generic;

public class HighscoreAddedResult
{
    public int? NewIndex;
    public List<PlayerScore> NewPlayerScores;

    public HighscoreAddedResult()
    {

    }

    public HighscoreAddedResult(int? newIndex, List<PlayerScore> newPlayerScores)
    {
        NewIndex = newIndex;
        NewPlayerScores = newPlayerScores;
    }
}
