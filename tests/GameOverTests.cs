/*
 * Drives a loaded game to its end and checks the steps that follow: name entry for a qualifying
 * score, storing the name in the local highscores, and posting it to the highscore server that
 * Play hosts. The tests share one set of persisted local highscores, so each game test seeds that
 * list before it plays. The last test calls HighscoreUtil.TryAddLocalHighscore directly, with no
 * scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class GameOverTests
{
    /// <summary>
    /// Starts a game with A, then presses Escape three times, each followed by twenty 0.1-second
    /// frames; the tests rely on this ending the game.
    /// </summary>
    private static void LoseEveryLife()
    {
        Play.Press(KeyCode.A);
        for (int life = 0; life < 3; life++)
        {
            Play.Press(KeyCode.Escape);
            Play.Seconds(2);
        }
    }

    /// <summary>
    /// Turns the list into one string so a whole list can be compared at once, e.g. TOP 5 and QR7 0
    /// give "TOP 5,QR7 0".
    /// </summary>
    private static string Names(List<PlayerScore> playerScores)
    {
        return string.Join(",", playerScores.ConvertAll(p => p.Name + " " + p.Score));
    }

    [Fact]
    public void AHighscoreTakesTheNameAndIsSavedAndPostedAndTheGameIsCounted()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // The synchronized writer takes console output that may arrive from other threads while
        // the server answers; the finally block puts the real console back for later tests.
        Console.SetOut(TextWriter.Synchronized(output));
        try
        {
            Play.Load(true);
            HighscoreList highscoreList = GameObject.Find("/Game").GetComponent<HighscoreList>();
            HighscoreUtil.ClearExistingLocalHighscores();
            // A list holding only TOP 5 is short, so even this game's score of 0 qualifies.
            HighscoreUtil.SaveHighscores(new List<PlayerScore> { new PlayerScore("TOP", 5) });
            LoseEveryLife();
            Assert.False(highscoreList.Visible);
            Assert.Contains("TYPE YOUR NAME: " + Environment.NewLine, output.ToString());
            // The typed characters q, -, r and 7 are stored as QR7, so the name comes out
            // upper-cased and without the dash.
            Play.Press(KeyCode.None, 'q');
            Play.Press(KeyCode.None, '-');
            Play.Press(KeyCode.None, 'r');
            Play.Press(KeyCode.None, '7');
            Play.Until(() => highscoreList.Visible);
            Assert.Equal("TOP 5,QR7 0", Names(HighscoreUtil.GetExistingLocalHighscores()));
            Play.Until(() => output.ToString().Contains("GLOBAL HIGH SCORES" + Environment.NewLine + "QR7"));
            Assert.Contains("Submitted game ended", output.ToString());
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    [Fact]
    public void AScoreTooLowForAFullListGoesStraightToTheHighscoreScreen()
    {
        Play.Load(true);
        // A full list of fake scores leaves no room for 0, so the game skips name entry and the
        // list stays the same.
        HighscoreUtil.SaveHighscores(HighscoreUtil.GetFakeExistingLocalHighscores());
        LoseEveryLife();
        Assert.True(GameObject.Find("/Game").GetComponent<HighscoreList>().Visible);
        Assert.Equal(Names(HighscoreUtil.GetFakeExistingLocalHighscores()), Names(HighscoreUtil.GetExistingLocalHighscores()));
    }

    [Fact]
    public void ALocalHighscoreGoesInBeforeTheFirstLowerScoreAndAFullListDropsItsLast()
    {
        List<PlayerScore> full = HighscoreUtil.GetFakeExistingLocalHighscores();
        // NEW 70 lands after the existing PUB 70 at index 4, so a tie keeps the older score ahead,
        // and the list is still ten entries long.
        HighscoreAddedResult added = HighscoreUtil.TryAddLocalHighscore(full, new PlayerScore("NEW", 70));
        Assert.Equal(4, added.NewIndex);
        Assert.Equal("MJE 10000,BEK 9000,TSC 800,PUB 70,NEW 70,DGY 65,GEG 55,VCO 4,AN7 3,AN8 2", Names(added.NewPlayerScores));

        List<PlayerScore> shorter = full.GetRange(0, 3);
        // With room to spare, even a score of 1 is appended at index 3.
        Assert.Equal(3, HighscoreUtil.TryAddLocalHighscore(shorter, new PlayerScore("NEW", 1)).NewIndex);

        HighscoreAddedResult none = HighscoreUtil.TryAddLocalHighscore(null, new PlayerScore("NEW", 1));
        Assert.Null(none.NewIndex);
        Assert.Null(none.NewPlayerScores);
    }
}
