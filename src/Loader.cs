/*
 * On start, launches a hard game directly when no root "Game" object exists. Otherwise it removes
 * the debug camera and passes itself to that Game's ScreensLoaded.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
    public Transform TopScreen;
    public Transform BottomScreen;
    public StateController StateController;

    private void Start()
    {
        OnLoaded();
    }

    private void OnLoaded()
    {
        var game = GameObject.Find("/Game");
        if (game == null)
        {
            StateController.StartGame(true);
            return;
        }
        Destroy(GameObject.Find("/Debug Camera"));
        game.GetComponent<Game>().ScreensLoaded(this);
    }
}
