/*
 * Plays rounds through Play and checks score, lives, device states and camera position as keys and
 * time pass. Play.Load(true) loads the screens into the game, which starts on its highscore
 * screen, while Play.Load(false) loads the screens alone with a debug camera and a hard game
 * already running. Time advances in 0.1-second frames, so the second counts below are frame counts
 * divided by ten.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void ActingScoresAndLosingEveryLifeEndsTheRound()
    {
        StateController controller = Play.Load(true);
        int? gameOverScore = null;
        // The GameOver event stores the final score, which stays null until the game ends.
        controller.GameOver += score => gameOverScore = score;
        Play.Press(KeyCode.A);
        Play.Seconds(4.5f);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.Space);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.Space);
        // The three Space presses at the devices reached with the arrow keys bring the score to 3.
        Assert.Equal(3, controller.Score.Value);

        Play.Seconds(7);
        // Play.States includes inactive children, so index 1 is the second state of Lives, reached
        // after one life is lost.
        Assert.Equal(Play.States(controller.Lives)[1], controller.Lives.CurrentState);
        Assert.Null(gameOverScore);
        Play.Seconds(60);
        Assert.True(controller.Lives.IsGameOver);
        Assert.Equal(3, gameOverScore);
    }

    [Fact]
    public void CheckingTheOvenOnFireScoresFiveAndLeftBurningItCostsALife()
    {
        StateController controller = Play.Load(true);
        // Setting the elevator and computer to 100 ticks per state means only the oven's timing
        // matters to the assertions.
        controller.Elevator.TicksPerState = 100;
        controller.Computer.TicksPerState = 100;
        Play.Press(KeyCode.A);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.DownArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Seconds(12);
        Assert.True(controller.Oven.IsChickenOnFire);
        Play.Press(KeyCode.Space);
        Assert.Equal(5, controller.Score.Value);
        // Checking puts the oven back to its first state.
        Assert.Equal(Play.States(controller.Oven)[0], controller.Oven.CurrentState);

        Play.Press(KeyCode.Space);
        Play.Seconds(17);
        Assert.Equal(Play.States(controller.Lives)[1], controller.Lives.CurrentState);
    }

    [Fact]
    public void InBedWhenThePeopleComeScoresTenAndLeavingThenCostsALife()
    {
        StateController controller = Play.Load(true);
        Play.Press(KeyCode.A);
        Play.Press(KeyCode.Space);
        // A single Space at the start puts Drataren in bed.
        Assert.True(controller.Drataren.IsInBed);
        Play.Seconds(10.5f);
        Assert.Equal(10, controller.Score.Value);
        Assert.Equal(Play.States(controller.Lives)[0], controller.Lives.CurrentState);

        Play.Press(KeyCode.Space);
        Play.Seconds(1.5f);
        Assert.Equal(Play.States(controller.Lives)[1], controller.Lives.CurrentState);
    }

    [Fact]
    public void TheCameraGoesToTheScreenOfAFailingDeviceAndBack()
    {
        StateController controller = Play.Load(true);
        Loader loader = controller.GetComponent<Loader>();
        Transform camera = GameObject.Find("/Game").GetComponent<Game>().Camera;
        Play.Press(KeyCode.A);
        // After the start, the camera shows the top screen; moving right, right and down takes it
        // to the bottom screen.
        Assert.Equal(loader.TopScreen.position, camera.position);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.RightArrow);
        Play.Press(KeyCode.DownArrow);
        Assert.Equal(loader.BottomScreen.position, camera.position);

        Play.Seconds(10.5f);
        // At 10.5 seconds, the camera moves to the top screen; two seconds later, it is back at
        // the bottom.
        Assert.Equal(loader.TopScreen.position, camera.position);
        Play.Seconds(2);
        Assert.Equal(loader.BottomScreen.position, camera.position);
    }

    [Fact]
    public void TheScreensLoadedIntoTheGameShowTheStartScreen()
    {
        StateController controller = Play.Load(true);
        Assert.Null(GameObject.Find("/Debug Camera"));
        Assert.True(GameObject.Find("/Game").GetComponent<HighscoreList>().Visible);
        Play.Seconds(2);
        // On the start screen, Drataren stays disabled while time passes.
        Assert.True(controller.Drataren.Disabled);
    }

    [Fact]
    public void TheScreensAloneStartAHardGame()
    {
        StateController controller = Play.Load(false);
        Assert.NotNull(GameObject.Find("/Debug Camera"));
        Assert.False(controller.Drataren.Disabled);
        Play.Seconds(1);
        // In a hard game, the elevator's tick length equals the base tick length times
        // HardAcceleration, compared to four decimal places.
        Assert.Equal(controller.TickLength * controller.HardAcceleration, controller.Elevator.TickLength, 4);
    }
}
