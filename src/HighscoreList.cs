using System.Collections.Generic;
using UnityEngine;

public class HighscoreList : MonoBehaviour
{
    public GUIStyle ScoreHeaderStyle;
    public int numberOfGlobalHighscoresToShow;
    public GUIStyle RankStyle;
    public GUIStyle NameStyle;
    public GUIStyle ScoreStyle;
    public GUIStyle CreditsStyle;
    public Vector2 LocalHighscoresHeaderOffset;
    public Vector2 LocalHighscoresOffset;
    public Vector2 LocalHighscoreNameOffset;
    public Vector2 LocalHighscoreRankOffset;
    public float ScoreRowHeightOffset;
    public float ScoreOffset;
    public Vector2 CreditsOffset;
    public Vector2 GlobalHighscoresHeaderOffset;
    public Vector2 GlobalHighscoresOffset;
    public Vector2 GlobalHighscoreNameOffset;
    public Vector2 GlobalHighscoreRankOffset;
    public int numberOfLocalHighscoresToShow = 5;
    private List<PlayerScore> LocalHighScores;
    private List<PlayerScore> GlobalHighScores;
    private string CreditsText = "CREATED AS A BIRTHDAY GIFT\r\n TO OUR MAGNIFICENT FRIEND DRATAREN <3\r\nBY ALEX, ROBIN BERG, SAM\r\nNORD, KIM LUND, CHARLIE HOLM AND\r\nJESSIE STRAND. HTTP://DRATAREN.LANMENEX.EXAMPLE/";

    public string LocalHighscoresText = "LOCAL HIGH SCORES";

    public string GlobalHighscoresText = "GLOBAL HIGH SCORES";

    public bool Visible
    {
        get;
        set;
    }

    private void Awake()
    {
        this.Refresh();
    }

    public void Refresh()
    {
        this.LocalHighScores = HighscoreUtil.GetExistingLocalHighscores();            
        this.GlobalHighScores = new List<PlayerScore>();        
        this.StartCoroutine(HighscoreUtil.GetGlobalHighscores((List<PlayerScore> highscores) =>
            {
                if (null == highscores || (highscores.Count == 0))
                {
                 	 this.numberOfLocalHighscoresToShow = HighscoreUtil.MaxNumberOfHighscores;
                     this.numberOfGlobalHighscoresToShow = 0;
                }
                else
                {
                     this.GlobalHighScores = highscores;
                     this.numberOfLocalHighscoresToShow = 5;
                     this.numberOfGlobalHighscoresToShow = 5;
                }
            },
            () =>
            {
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
        ScreenLocation.UpdateLocations();
        Rect rect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
        GUI.Box(rect, string.Empty);
        Rect rect1 = new Rect(ScreenLocation.Center.x + this.LocalHighscoresHeaderOffset.x, ScreenLocation.Center.y + this.LocalHighscoresHeaderOffset.y, 0f, (float)this.ScoreHeaderStyle.fontSize);
        GUI.Label(rect1, this.LocalHighscoresText, this.ScoreHeaderStyle);
        for (int i = 0; i < this.LocalHighScores.Count && i < this.numberOfLocalHighscoresToShow; i++)
        {
            PlayerScore highScore = this.LocalHighScores[i];
            Rect rect2 = new Rect(ScreenLocation.Center.x + this.LocalHighscoreNameOffset.x, ScreenLocation.Center.y + this.LocalHighscoreNameOffset.y + (float)i * this.ScoreRowHeightOffset, (float)((float)this.NameStyle.fontSize * 3), (float)((float)this.NameStyle.fontSize));
            GUI.Label(rect2, highScore.Name, this.NameStyle);
            Rect rect3 = new Rect(ScreenLocation.Center.x + this.LocalHighscoreRankOffset.x, ScreenLocation.Center.y + this.LocalHighscoreRankOffset.y + (float)i * this.ScoreRowHeightOffset, 0f, (float)this.RankStyle.fontSize);
            GUI.Label(rect3, (i + 1).ToString(), this.RankStyle);
            Rect rect4 = new Rect(ScreenLocation.Center.x + this.LocalHighscoresOffset.x, ScreenLocation.Center.y + this.LocalHighscoresOffset.y + (float)i * this.ScoreRowHeightOffset, 300f, (float)this.ScoreStyle.fontSize);
            GUI.Label(rect4, highScore.Score.ToString(), this.ScoreStyle);
        }
        if (this.numberOfGlobalHighscoresToShow > 0)
        {
            Rect rect2 = new Rect(ScreenLocation.Center.x + this.GlobalHighscoresHeaderOffset.x, ScreenLocation.Center.y + this.GlobalHighscoresHeaderOffset.y, 0f, (float)this.ScoreHeaderStyle.fontSize);
            GUI.Label(rect2, this.GlobalHighscoresText, this.ScoreHeaderStyle);
        }
        for (int i2 = 0; i2 < this.GlobalHighScores.Count && i2 < this.numberOfGlobalHighscoresToShow; i2++)
        {
            PlayerScore highScore2 = this.GlobalHighScores[i2];
            Rect rect5 = new Rect(ScreenLocation.Center.x + this.GlobalHighscoreNameOffset.x, ScreenLocation.Center.y + this.GlobalHighscoreNameOffset.y + (float)i2 * this.ScoreRowHeightOffset, (float)((float)this.NameStyle.fontSize * 3), (float)((float)this.NameStyle.fontSize));
            GUI.Label(rect5, highScore2.Name, this.NameStyle);
            Rect rect6 = new Rect(ScreenLocation.Center.x + this.GlobalHighscoreRankOffset.x, ScreenLocation.Center.y + this.GlobalHighscoreRankOffset.y + (float)i2 * this.ScoreRowHeightOffset, 0f, (float)this.RankStyle.fontSize);
            GUI.Label(rect6, (i2 + 1).ToString(), this.RankStyle);
            Rect rect2 = new Rect(ScreenLocation.Center.x + this.GlobalHighscoresOffset.x, ScreenLocation.Center.y + this.GlobalHighscoresOffset.y + (float)i2 * this.ScoreRowHeightOffset, 300f, (float)this.ScoreStyle.fontSize);
            GUI.Label(rect2, highScore2.Score.ToString(), this.ScoreStyle);
        }

        Rect rect7 = new Rect(ScreenLocation.Center.x + this.CreditsOffset.x, ScreenLocation.Center.y + this.CreditsOffset.y, 0f, (float)(this.CreditsStyle.fontSize * 5));
        GUI.Label(rect7, this.CreditsText, this.CreditsStyle);
    }
}
