/*
 * Keeps a ranked local high-score table in PlayerPrefs and exchanges scores with a web service.
 * Local entries live under numbered name and score key pairs for slots 0 to MaxNumberOfHighscores
 * - 1. GetExistingLocalHighscores reads them in slot order, TryAddLocalHighscore builds a new list
 * with a score inserted, and SaveHighscores writes that list back, so callers read, try, then
 * save. The two coroutines must run under StartCoroutine and report through callbacks rather than
 * return values. Score submission is signed with an MD5 hash that includes Statistics.SecretKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public static class HighscoreUtil
{
    public const string PostScoreUrl = "http://drataren.lanmenex.example/api/highscore/add?";       
    public const string GetHighscoreUrl = "http://drataren.lanmenex.example/api/highscore/list?";    
    /// <summary>
    /// Number of local slots. Every local loop and the trimmed list length use it, and because it
    /// is a mutable static, changing it changes which keys are read, cleared or written.
    /// </summary>
    public static int MaxNumberOfHighscores = 10;
      
    /// <summary>
    /// Slot 3 gives "highscore-3-name"; the score key differs only in its suffix.
    /// </summary>
    public static string GetHighscoreNameKey(int i)
    {
        return "highscore-" + i + "-name";
    }

    public static string GetHighscoreKey(int i)
    {
        return "highscore-" + i + "-score";
    }

    public static void ClearExistingLocalHighscores()
    {
        Debug.Log("ClearExistingLocalHighscores(), MaxNumberOfHighscores: " + MaxNumberOfHighscores);
        // Deletes only slots below the current maximum, so keys written under a larger maximum
        // remain.
        for (int i = 0; i < HighscoreUtil.MaxNumberOfHighscores; i++)
        {
            string nameKey = HighscoreUtil.GetHighscoreNameKey(i);
            PlayerPrefs.DeleteKey(nameKey);

            string scoreKey = HighscoreUtil.GetHighscoreKey(i);
            PlayerPrefs.DeleteKey(scoreKey);
        }
    }

    public static List<PlayerScore> GetExistingLocalHighscores()
    {
        Debug.Log("GetExistingLocalHighscores(), MaxNumberOfHighscores: " + MaxNumberOfHighscores);
        List<PlayerScore> playerScores = new List<PlayerScore>();
        for (int i = 0; i < HighscoreUtil.MaxNumberOfHighscores; i++)
        {
            string nameKey = HighscoreUtil.GetHighscoreNameKey(i);
            string name = null;
            // A slot counts only if both its name key and its score key exist. A slot missing
            // either one is skipped, and later slots move up in the returned list.
            if (PlayerPrefs.HasKey(nameKey))
            {
                name = PlayerPrefs.GetString(nameKey);
                Debug.Log(nameKey + ": " + name);
            }

            string scoreKey = HighscoreUtil.GetHighscoreKey(i);
            int? score = null;
            if (PlayerPrefs.HasKey(scoreKey))
            {
                score = PlayerPrefs.GetInt(scoreKey);
                Debug.Log(scoreKey + ": " + score);
            }
            if (null != name && null != score)
            {
                PlayerScore playerScore = new PlayerScore(name, score.Value);                
                playerScores.Add(playerScore);
            }
        }
        return playerScores;
    }

    /// <summary>
    /// Returns an empty result when the score doesn't place. Otherwise it returns the insertion
    /// index and a new list, and the input list is left unchanged.
    /// </summary>
    public static HighscoreAddedResult TryAddLocalHighscore(List<PlayerScore> existingPlayerScores, PlayerScore newScore)
    {
        Debug.Log("TryAddLocalHighscore()");
                
        // A null list means no table could be read, so nothing is placed.
        if (null == existingPlayerScores)
        {
            Debug.Log("we have no existing player scores");            
            return new HighscoreAddedResult();
        }

        int? newIndex = null;

        // Finds the first position whose score is strictly lower than the new one. Ties don't
        // displace, so an equal score goes after the existing entry: with 100, 80, 50 stored and a
        // new 80, the index is 2.
        for (int j = 0; j < MaxNumberOfHighscores; j++)
        {
            //there are less existing player scores though
            if (j > existingPlayerScores.Count - 1)
            {
                // A list shorter than the maximum always has a free place at its end, so any
                // score, even 0, lands there.
                newIndex = j;
                break;
            }
            
            PlayerScore existingScore = existingPlayerScores[j];
            if (newScore.Score > existingScore.Score)
            {
                newIndex = j;
                break;
            }
        }
        // A null index means the list was full and every stored score was at least as high.
        if (null == newIndex || (null != newIndex && newIndex.Value > HighscoreUtil.MaxNumberOfHighscores))
        {
            Debug.Log("this score was not enough for a local highscore");            
            return new HighscoreAddedResult();
        }
        
        Debug.Log("Adding local highscore at position: " + newIndex);
        // Working on a copy leaves the caller's list untouched until SaveHighscores is called with
        // the result.
        List<PlayerScore> newPlayerScores = new List<PlayerScore>(existingPlayerScores);
        newPlayerScores.Insert(newIndex.Value, newScore);               
        // Inserting into a full list makes it one too long, and removing index
        // MaxNumberOfHighscores drops the former last entry.
        if (newPlayerScores.Count > HighscoreUtil.MaxNumberOfHighscores)
        {
            newPlayerScores.RemoveAt(HighscoreUtil.MaxNumberOfHighscores);
        }        
        foreach (PlayerScore playerScore in newPlayerScores)
        {
            Debug.Log(playerScore.Name + ", " + playerScore.Score);
        }
        return new HighscoreAddedResult(newIndex, newPlayerScores);        
    }

    public static void SaveHighscores(List<PlayerScore> playerScoresToBeSaved)
    {     
        Debug.Log("SaveHighscores()");        
        // Writes slots from 0 upward in list order. Slots past the list's length are not deleted,
        // so a shorter list leaves older entries readable.
        for (int i = 0; i < playerScoresToBeSaved.Count && i < HighscoreUtil.MaxNumberOfHighscores; i++)
        {            
            PlayerScore playerScore = playerScoresToBeSaved[i];
            string name = playerScore.Name;
            int score = playerScore.Score;
            string nameKey = HighscoreUtil.GetHighscoreNameKey(i);            
            string scoreKey = HighscoreUtil.GetHighscoreKey(i);
            Debug.Log("Saving nameKey: " + name);
            Debug.Log("Saving scoreKey: " + score);
            PlayerPrefs.SetString(nameKey, name);
            PlayerPrefs.SetInt(scoreKey, score);
        }
        // Flushes PlayerPrefs to disk now instead of waiting for the application to exit.
        PlayerPrefs.Save();        
    }

    /// <summary>
    /// A fixed ten-entry list in descending order that never touches PlayerPrefs.
    /// </summary>
    public static List<PlayerScore> GetFakeExistingLocalHighscores()
    {
        List<PlayerScore> fakeScore = new List<PlayerScore>();
        fakeScore.Add(new PlayerScore("MJE", 10000));
        fakeScore.Add(new PlayerScore("BEK", 9000));
        fakeScore.Add(new PlayerScore("TSC", 800));
        fakeScore.Add(new PlayerScore("PUB", 70));
        fakeScore.Add(new PlayerScore("DGY", 65));
        fakeScore.Add(new PlayerScore("GEG", 55));
        fakeScore.Add(new PlayerScore("VCO", 4));
        fakeScore.Add(new PlayerScore("AN7", 3));
        fakeScore.Add(new PlayerScore("AN8", 2));
        fakeScore.Add(new PlayerScore("AN9", 1));
        return fakeScore;
    }

    /// <summary>
    /// Calls failed on a transport error or an odd number of comma-separated fields, and calls
    /// complete with an empty list when the body is empty.
    /// </summary>
    public static IEnumerator GetGlobalHighscores(Action<List<PlayerScore>> complete, Action failed)
    {
        WWW www = new WWW(GetHighscoreUrl);
        yield return www;
        if (null != www.error)
        {
            Debug.Log("GetGlobalHighscores() failed getting response, www.error: " + www.error);
            failed();
            yield break;
        }
        else if (null == www.text || www.text == string.Empty)
        {
            Debug.Log("GetGlobalHighscores() success getting response, empty however");
            List<PlayerScore> playerScores = new List<PlayerScore>();
            complete(playerScores);
            yield break;
        }
        else
        {
            Debug.Log("GetGlobalHighscores() success getting response " + www.text);
            // The body is read as alternating name and score fields: "AAA,500,BBB,300" splits into
            // four fields and yields two entries.
            string[] data = www.text.Split(',');
            if (null == data || (data.Length % 2 != 0))
            {
                Debug.Log("GetGlobalHighscores() data was shit " + www.text);
                failed();
                yield break;
            }

            List<PlayerScore> playerScores = new List<PlayerScore>();            
            int numberOfGlobalHighscores = data.Length / 2;
            
            Debug.Log("GetGlobalHighscores() data seems good, numberOfGlobalHighscores: " + numberOfGlobalHighscores);
            for (int i = 0; i < numberOfGlobalHighscores; i++)
            {
                string playerName = data[i * 2];
                string playerScoreString = data[i * 2 + 1];
                int playerScore = 0;
                Debug.Log("GetGlobalHighscores() data seems good " + playerName + playerScore);
                // An entry whose score field doesn't parse is dropped, and the others keep their
                // server order.
                if (!int.TryParse(playerScoreString, out playerScore))
                {
                    continue;
                }
                PlayerScore playerHighScore = new PlayerScore(playerName, playerScore);
                playerScores.Add(playerHighScore);
            }

            complete(playerScores);
        }
    }

    /// <summary>
    /// Calls didPost after the request ends whether or not the reply was "done", so the callback
    /// doesn't show success.
    /// </summary>
    public static IEnumerator SubmitGlobalScore(PlayerScore playerScore, Action didPost)
    {        
        // The hash input joins name, score digits and key with no separator, so name "AAA" with
        // 500 hashes "AAA500" followed by the key. The MD5 hex is lowercased.
        string toHash = playerScore.Name + playerScore.Score + Statistics.SecretKey;
        Debug.Log("Hashing: |" + playerScore.Name + playerScore.Score + "|");
        string hash = Hasher.Md5Sum(toHash).ToLower();
        
        WWWForm form = new WWWForm();
        form.AddField("name", playerScore.Name);
        form.AddField("score", playerScore.Score);
        form.AddField("hash", hash);

        WWW www = new WWW(PostScoreUrl, form);
        yield return www;

        if (www.text == "done")
            Debug.Log("Submitted global score");
        else
            Debug.Log("Failed to submit global score, www.error: " + www.error + " , www.text: " + www.text);

        didPost();
    }
}
