/*
 * Runs the game's outer flow. The highscore list is the start screen, where A starts a normal
 * game, B a hard one and Delete clears the local scores; during play Escape ends the game, and the
 * camera follows the player's screen. At game over the score goes to the statistics, and if it
 * places locally a three-character name is typed before the list is saved, the score is sent to
 * the global list and the list is shown again. ScreensLoaded must come first, since it supplies
 * the Loader that every other step uses.
 */
using UnityEngine;

public class Game : MonoBehaviour
{
    public Speaker Speaker;
    public HighscoreList HighscoreList;
    public Transform Camera;

    private Loader _loader;
    private HighscoreAddedResult _highscoreAdded;
    private PlayerScore _newHighscore;

    public void ScreensLoaded(Loader loader)
    {
        _loader = loader;
        _loader.StateController.FocusChanged += StateController_FocusChanged;
        _loader.StateController.GameOver += StateController_GameOver;
        HighscoreList.Visible = true;
        Speaker.PlaySound(Speaker.startScreen);
    }

    private void Update()
    {
        // Three modes share this method: list shown, name being entered and game running, checked
        // in that order.
        if (HighscoreList.Visible)
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                StartGame(false);
            }
            else if (Input.GetKeyDown(KeyCode.B))
            {
                StartGame(true);
            }
            else if (Input.GetKeyDown(KeyCode.Delete))
            {
                HighscoreUtil.ClearExistingLocalHighscores();
                HighscoreList.Refresh();
            }
        }
        else if (_newHighscore != null)
        {
            EnterName();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            _loader.StateController.Suicide();
        }
    }

    private void OnGUI()
    {
        if (_newHighscore == null)
            return;
        Rect rect = new Rect(0f, 0f, Screen.width, Screen.height);
        GUI.Label(rect, "NEW HIGH SCORE! TYPE YOUR NAME: " + _newHighscore.Name, HighscoreList.ScoreHeaderStyle);
    }

    private void StartGame(bool isHard)
    {
        HighscoreList.Visible = false;
        _loader.StateController.ResetGame();
        _loader.StateController.StartGame(isHard);
        // FocusChanged fires only when the player changes screen, so the camera is placed once
        // here for the starting state.
        StateController_FocusChanged(_loader.StateController.Drataren.IsOnTopScreen);
    }

    private void EnterName()
    {
        // Only letters and digits count, uppercased, up to three: typing "ab1x" gives "AB1" and
        // the x is dropped.
        foreach (char character in Input.inputString)
        {
            if (char.IsLetterOrDigit(character) && _newHighscore.Name.Length < 3)
            {
                _newHighscore.Name += char.ToUpper(character);
            }
        }
        // Clearing _newHighscore ends name entry at once, while the list comes back only when the
        // submit coroutine calls ShowHighscoreScreen.
        if (_newHighscore.Name.Length == 3)
        {
            HighscoreUtil.SaveHighscores(_highscoreAdded.NewPlayerScores);
            StartCoroutine(HighscoreUtil.SubmitGlobalScore(_newHighscore, ShowHighscoreScreen));
            _newHighscore = null;
        }
    }

    private void ShowHighscoreScreen()
    {
        HighscoreList.Refresh();
        HighscoreList.Visible = true;
        Speaker.PlaySound(Speaker.highscoreScreen);
    }

    private void StateController_FocusChanged(bool isOnTopScreen)
    {
        // The camera jumps to the screen's own position, for example (0, -10, 0) for the bottom
        // one.
        Camera.position = (isOnTopScreen ? _loader.TopScreen : _loader.BottomScreen).position;
    }

    private void StateController_GameOver(int score)
    {
        StartCoroutine(Statistics.SubmitGameEnded(score));
        Speaker.PlaySound(Speaker.gameOver);
        PlayerScore playerScore = new PlayerScore("", score);
        // NewIndex is null when the score does not place; otherwise the score, with its still
        // empty name, waits for EnterName.
        _highscoreAdded = HighscoreUtil.TryAddLocalHighscore(HighscoreUtil.GetExistingLocalHighscores(), playerScore);
        if (_highscoreAdded.NewIndex == null)
        {
            ShowHighscoreScreen();
        }
        else
        {
            _newHighscore = playerScore;
        }
    }
}
