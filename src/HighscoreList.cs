/*
 * Draws a full-screen GUI overlay with local high scores read from PlayerPrefs, global high scores
 * when the server returned any, and a credits block. Refresh reloads the local list at once, then
 * starts a coroutine whose success or failure callback later sets how many rows of each list OnGUI
 * draws. Until that callback runs, the global list is empty and the row counts keep their earlier
 * values. Every rectangle is placed relative to the screen center, which OnGUI recomputes each
 * frame, so inspector offsets are measured from the middle of the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighscoreList : MonoBehaviour
{
    public GUIStyle ScoreHeaderStyle;
    /// <summary>
    /// Limits the global rows drawn. Refresh's callbacks overwrite it with 0 or 5, and 0 also hides
    /// the global header.
    /// </summary>
    public int numberOfGlobalHighscoresToShow;
    public GUIStyle RankStyle;
    public GUIStyle NameStyle;
    public GUIStyle ScoreStyle;
    public GUIStyle CreditsStyle;
    public Vector2 LocalHighscoresHeaderOffset;
    public Vector2 LocalHighscoresOffset;
    public Vector2 LocalHighscoreNameOffset;
    public Vector2 LocalHighscoreRankOffset;
    /// <summary>
    /// Vertical spacing between rows: row i is drawn i times this value below its first-row offset,
    /// so with 20 the third row (i = 2) sits 40 units lower.
    /// </summary>
    public float ScoreRowHeightOffset;
    public float ScoreOffset;
    public Vector2 CreditsOffset;
    public Vector2 GlobalHighscoresHeaderOffset;
    public Vector2 GlobalHighscoresOffset;
    public Vector2 GlobalHighscoreNameOffset;
    public Vector2 GlobalHighscoreRankOffset;
    /// <summary>
    /// Inspector default only. Refresh's callbacks overwrite it with 5 when global scores exist and
    /// with HighscoreUtil.MaxNumberOfHighscores when they don't.
    /// </summary>
    public int numberOfLocalHighscoresToShow = 5;
    private List<PlayerScore> LocalHighScores;
    private List<PlayerScore> GlobalHighScores;
    private string CreditsText = "CREATED AS A BIRTHDAY GIFT\r\n TO OUR MAGNIFICENT FRIEND DRATAREN <3\r\nBY ALEX, ROBIN BERG, SAM\r\nNORD, KIM LUND, CHARLIE HOLM AND\r\nJESSIE STRAND. HTTP://DRATAREN.LANMENEX.EXAMPLE/";

    public string LocalHighscoresText = "LOCAL HIGH SCORES";

    public string GlobalHighscoresText = "GLOBAL HIGH SCORES";

    /// <summary>
    /// OnGUI draws nothing while this is false, and nothing in this class sets it.
    /// </summary>
    public bool Visible
    {
        get;
        set;
    }

    /// <summary>
    /// Loading in Awake makes both lists non-null before the first OnGUI call.
    /// </summary>
    private void Awake()
    {
        this.Refresh();
    }

    public void Refresh()
    {
        this.LocalHighScores = HighscoreUtil.GetExistingLocalHighscores();            
        // An empty list makes the global loop draw nothing until a callback assigns the server
        // results.
        this.GlobalHighScores = new List<PlayerScore>();        
        this.StartCoroutine(HighscoreUtil.GetGlobalHighscores((List<PlayerScore> highscores) =>
            {
                // A null or empty result is handled like a failure: the local list grows to the
                // full stored count and the global section is hidden.
                if (null == highscores || (highscores.Count == 0))
                {
                 	 this.numberOfLocalHighscoresToShow = HighscoreUtil.MaxNumberOfHighscores;
                     this.numberOfGlobalHighscoresToShow = 0;
                }
                else
                {
                     // With server data, both lists are capped at five rows.
                     this.GlobalHighScores = highscores;
                     this.numberOfLocalHighscoresToShow = 5;
                     this.numberOfGlobalHighscoresToShow = 5;
                }
            },
            () =>
            {
                // Failure callback, reached on a transport error or a malformed body.
                this.numberOfLocalHighscoresToShow = HighscoreUtil.MaxNumberOfHighscores;
                this.numberOfGlobalHighscoresToShow = 0;
            }));
    }

    private void OnGUI()
    {
        if (!this.Visible)
        {
            return;
        }
        // Recomputed every frame so the layout follows changes in resolution.
        ScreenLocation.UpdateLocations();
        Rect screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
        // An empty box across the whole screen as a backdrop behind the labels.
        GUI.Box(screenRect, string.Empty);
        Rect localHeaderRect = new Rect(ScreenLocation.Center.x + this.LocalHighscoresHeaderOffset.x, ScreenLocation.Center.y + this.LocalHighscoresHeaderOffset.y, 0f, this.ScoreHeaderStyle.fontSize);
        GUI.Label(localHeaderRect, this.LocalHighscoresText, this.ScoreHeaderStyle);
        // Both conditions bound the loop, so a list shorter than the cap draws only the entries it
        // has.
        for (int i = 0; i < this.LocalHighScores.Count && i < this.numberOfLocalHighscoresToShow; i++)
        {
            PlayerScore highScore = this.LocalHighScores[i];
            // Name width is three times the font size; height is one font size.
            Rect nameRect = new Rect(ScreenLocation.Center.x + this.LocalHighscoreNameOffset.x, ScreenLocation.Center.y + this.LocalHighscoreNameOffset.y + i * this.ScoreRowHeightOffset, this.NameStyle.fontSize * 3, this.NameStyle.fontSize);
            GUI.Label(nameRect, highScore.Name, this.NameStyle);
            Rect rankRect = new Rect(ScreenLocation.Center.x + this.LocalHighscoreRankOffset.x, ScreenLocation.Center.y + this.LocalHighscoreRankOffset.y + i * this.ScoreRowHeightOffset, 0f, this.RankStyle.fontSize);
            // Rank is the 1-based list position, not stored data, so the list must already be
            // ordered best-first.
            GUI.Label(rankRect, (i + 1).ToString(), this.RankStyle);
            Rect scoreRect = new Rect(ScreenLocation.Center.x + this.LocalHighscoresOffset.x, ScreenLocation.Center.y + this.LocalHighscoresOffset.y + i * this.ScoreRowHeightOffset, 300f, this.ScoreStyle.fontSize);
            GUI.Label(scoreRect, highScore.Score.ToString(), this.ScoreStyle);
        }
        // The header depends only on the cap, and the rows below also need entries.
        if (this.numberOfGlobalHighscoresToShow > 0)
        {
            Rect globalHeaderRect = new Rect(ScreenLocation.Center.x + this.GlobalHighscoresHeaderOffset.x, ScreenLocation.Center.y + this.GlobalHighscoresHeaderOffset.y, 0f, this.ScoreHeaderStyle.fontSize);
            GUI.Label(globalHeaderRect, this.GlobalHighscoresText, this.ScoreHeaderStyle);
        }
        for (int i = 0; i < this.GlobalHighScores.Count && i < this.numberOfGlobalHighscoresToShow; i++)
        {
            PlayerScore highScore = this.GlobalHighScores[i];
            Rect nameRect = new Rect(ScreenLocation.Center.x + this.GlobalHighscoreNameOffset.x, ScreenLocation.Center.y + this.GlobalHighscoreNameOffset.y + i * this.ScoreRowHeightOffset, this.NameStyle.fontSize * 3, this.NameStyle.fontSize);
            GUI.Label(nameRect, highScore.Name, this.NameStyle);
            Rect rankRect = new Rect(ScreenLocation.Center.x + this.GlobalHighscoreRankOffset.x, ScreenLocation.Center.y + this.GlobalHighscoreRankOffset.y + i * this.ScoreRowHeightOffset, 0f, this.RankStyle.fontSize);
            GUI.Label(rankRect, (i + 1).ToString(), this.RankStyle);
            Rect scoreRect = new Rect(ScreenLocation.Center.x + this.GlobalHighscoresOffset.x, ScreenLocation.Center.y + this.GlobalHighscoresOffset.y + i * this.ScoreRowHeightOffset, 300f, this.ScoreStyle.fontSize);
            GUI.Label(scoreRect, highScore.Score.ToString(), this.ScoreStyle);
        }

        // Height of five font sizes leaves room for the multi-line credits text.
        Rect creditsRect = new Rect(ScreenLocation.Center.x + this.CreditsOffset.x, ScreenLocation.Center.y + this.CreditsOffset.y, 0f, this.CreditsStyle.fontSize * 5);
        GUI.Label(creditsRect, this.CreditsText, this.CreditsStyle);
    }
}
