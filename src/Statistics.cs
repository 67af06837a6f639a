/*
 * Reports a finished game's score to the server as a form post, signed with the lowercased MD5 of
 * the score digits followed by SecretKey. It must run under StartCoroutine, and it only logs
 * whether the reply was "done"; the caller gets nothing back.
 */
using System.Collections;
using UnityEngine;

public static class Statistics
{
    public const string SecretKey = "YOUR_SECRET_KEY";
    public const string GameEndedUrl = "http://drataren.lanmenex.example/api/game/ended?";
    
    public static IEnumerator SubmitGameEnded(int score)
    {        
        string toHash = score + SecretKey;
        Debug.Log("Hashing: |" + score + "|");
        string hash = Hasher.Md5Sum(toHash).ToLower();
        
        WWWForm form = new WWWForm();
        form.AddField("score", score);        
        form.AddField("hash", hash);

        WWW www = new WWW(GameEndedUrl, form);
        yield return www;

        if (www.text == "done")
            Debug.Log("Submitted game ended");
        else
            Debug.Log("Failed to submit game ended, www.error: " + www.error + " , www.text: " + www.text);
    }           
}
