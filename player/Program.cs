// The start: does the engine's part of loading the game's scene, whose objects it builds in code
// with blank placeholders for the art and the sounds, then runs the frame loop in the terminal.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Any first argument other than "screens" still loads the whole game; "screens" builds
        // only the screens, without Game.
        Load(args.Length == 0 || args[0] != "screens");
        // Preferences stay in memory until Save, so Ctrl+C writes them out before the process
        // ends.
        Console.CancelKeyPress += delegate { PlayerPrefs.Save(); };
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (true)
        {
            // The pause keeps the loop near 33 frames a second, but Frame gets the time that
            // really passed, not a fixed 30 ms.
            Thread.Sleep(30);
            // Every key waiting is read before the frame, so all keys pressed during the pause
            // count as pressed in this one frame; Input forgets them when the frame ends.
            while (Console.KeyAvailable)
            {
                ConsoleKeyInfo key = Console.ReadKey(true);
                // The cast works because KeyCode reuses ConsoleKey's numbers; a key with no
                // KeyCode name passes as a bare number, and its character still reaches
                // inputString for the name entry.
                Input.Press((KeyCode)key.Key, key.KeyChar);
            }
            double now = clock.Elapsed.TotalSeconds;
            // The time goes from the stopwatch's total: a frame at 0.95 s after one at 0.91 s
            // advances the engine's clock by 0.04 s.
            Engine.Frame((float)(now - last));
            last = now;
        }
    }

    // The game's scene with the screens loaded into it, or the screens alone.
    public static void Load(bool withGame)
    {
        // Engine.Load drops the previous scene, runs this builder, then calls Awake on every
        // behaviour and only after that Start, so every field set here is in place before any
        // Awake reads it.
        Engine.Load(() =>
        {
            if (withGame)
            {
                // Game's root is made before Screens, and roots keep their creation order, so
                // Game's messages run ahead of the screens' each frame.
                BuildGame();
            }
            BuildScreens();
        });
    }

    private static void BuildGame()
    {
        GameObject root = new GameObject("Game");
        Game game = root.AddComponent<Game>();
        game.Speaker = root.AddComponent<Speaker>();
        // Speaker sits on the same object, so it can reach this source through its audio property.
        root.AddComponent<AudioSource>();
        // Each public field of Speaker gets a blank clip named after the field, so playing it
        // prints that field's name.
        foreach (FieldInfo field in typeof(Speaker).GetFields())
        {
            field.SetValue(game.Speaker, Clip(field.Name));
        }
        game.HighscoreList = root.AddComponent<HighscoreList>();
        game.Camera = Child("Camera", root.transform).transform;
    }

    private static void BuildScreens()
    {
        GameObject screens = new GameObject("Screens");
        Loader loader = screens.AddComponent<Loader>();
        StateController controller = screens.AddComponent<StateController>();
        // This is the first AudioSource on Screens, so the audio property of Loader and
        // StateController finds it.
        Sound(screens, "lifeLost");
        controller.TickLength = 1;
        controller.Acceleration = 0.995f;
        controller.HardAcceleration = 0.98f;
        loader.StateController = controller;
        Transform top = loader.TopScreen = Child("Top Screen", screens.transform).transform;
        Transform bottom = loader.BottomScreen = Child("Bottom Screen", screens.transform).transform;
        // Only the two screens' positions differ; Game moves the camera to one of them, and the
        // top one stays at zero.
        bottom.position = new Vector3(0, -10, 0);
        new GameObject("Debug Camera");

        controller.Elevator = Child("Elevator", top).AddComponent<Elevator>();
        controller.Elevator.TicksPerState = 5;
        // AddStates keeps the order of the names, so index 2 is "People Outside"; the same order
        // makes "Closed" the elevator's first state.
        controller.Elevator.PeopleOutsideState = AddStates(controller.Elevator.transform, "Closed", "Ding", "People Outside")[2];
        controller.Elevator.PeopleOutsideState.Sound = Sound(controller.Elevator.PeopleOutsideState.gameObject, "peopleOutside");
        controller.Bed = Child("Bed", top).AddComponent<Bed>();
        controller.Bed.TicksPerState = 1;
        AddStates(controller.Bed.transform, "Made", "Zz", "Zzz");
        controller.Computer = Child("Computer", top).AddComponent<Computer>();
        controller.Computer.TicksPerState = 3;
        AddStates(controller.Computer.transform, "Fine", "Slow", "Virus", "Hacked");
        controller.Oven = Child("Oven", bottom).AddComponent<Oven>();
        controller.Oven.TicksPerState = 3;
        // Index 4 is "On Fire", the oven's last state.
        controller.Oven.OnFireState = AddStates(controller.Oven.transform, "Raw", "Roasting", "Golden", "Burnt", "On Fire")[4];
        controller.Oven.OnFireState.Sound = Sound(controller.Oven.OnFireState.gameObject, "fire");
        controller.Flower = Child("Flower", bottom).AddComponent<Flower>();
        controller.Flower.TicksPerState = 4;
        AddStates(controller.Flower.transform, "Blooming", "Thirsty", "Drooping", "Withering");

        controller.Score = Child("Score", bottom).AddComponent<Score>();
        // Each digit's ten states are built in the order "0" to "9", so state index n is the one
        // named n.
        controller.Score.FirstDigit = Digit("Hundreds", controller.Score.transform);
        controller.Score.SecondDigit = Digit("Tens", controller.Score.transform);
        controller.Score.ThirdDigit = Digit("Ones", controller.Score.transform);
        controller.Lives = Child("Lives", bottom).AddComponent<Lives>();
        State[] lives = AddStates(controller.Lives.transform, "3 Lives", "2 Lives", "1 Life", "Game Over");
        foreach (State life in lives)
        {
            // Each life state gets a Special Sprite beside the Sprite that AddState gives it;
            // index 3 is "Game Over".
            life.SpecialSprites = new[] { Child("Special Sprite", life.transform) };
        }
        controller.Lives.GameOverState = lives[3];

        Drataren drataren = controller.Drataren = Child("Drataren", screens.transform).AddComponent<Drataren>();
        drataren.TopScreen = top;
        // These states are children of the screens, not of Drataren, so the parent chosen for each
        // one decides which screen Drataren's IsOnTopScreen reports.
        State byBed = drataren.StartState = AddState("By Bed", top);
        State inBed = drataren.InBedState = AddState("In Bed", top);
        State byComputer = AddState("By Computer", top);
        State checkingComputer = drataren.CheckingComputerState = AddState("Checking Computer", top);
        State topStairs = AddState("Top Stairs", top);
        State bottomStairs = AddState("Bottom Stairs", bottom);
        State byOven = AddState("By Oven", bottom);
        State checkingOven = drataren.CheckingOvenState = AddState("Checking Oven", bottom);
        State byFlower = AddState("By Flower", bottom);
        State wateringFlower = drataren.WateringFlowerState = AddState("Watering Flower", bottom);
        // The links are in the order up, down, left, right, Space, and null leaves that key
        // unused: from By Bed, right goes to By Computer and Space into bed; only the stairs link
        // the two screens, down from Top Stairs and up from Bottom Stairs.
        Link(byBed, null, null, null, byComputer, inBed);
        Link(inBed, null, null, null, null, byBed);
        Link(byComputer, null, null, byBed, topStairs, checkingComputer);
        Link(checkingComputer, null, null, byBed, topStairs, byComputer);
        Link(topStairs, null, bottomStairs, byComputer, null, null);
        Link(bottomStairs, topStairs, null, null, byOven, null);
        Link(byOven, null, null, bottomStairs, byFlower, checkingOven);
        Link(checkingOven, null, null, bottomStairs, byFlower, byOven);
        Link(byFlower, null, null, byOven, null, wateringFlower);
        Link(wateringFlower, null, null, byOven, null, byFlower);
    }

    private static GameObject Child(string name, Transform parent)
    {
        GameObject child = new GameObject(name);
        // The new object is first listed as a root; setting the parent moves it into the parent's
        // children, after those built before it.
        child.transform.parent = parent;
        return child;
    }

    private static State AddState(string name, Transform parent)
    {
        GameObject gameObject = Child(name, parent);
        State state = gameObject.AddComponent<State>();
        state.Sprites = new[] { Child("Sprite", gameObject.transform) };
        return state;
    }

    private static State[] AddStates(Transform parent, params string[] names)
    {
        return Array.ConvertAll(names, name => AddState(name, parent));
    }

    private static GameObject Digit(string name, Transform parent)
    {
        GameObject digit = Child(name, parent);
        AddStates(digit.transform, "0", "1", "2", "3", "4", "5", "6", "7", "8", "9");
        return digit;
    }

    private static void Link(State state, State up, State down, State left, State right, State fire)
    {
        // Drataren looks this component up on its current state to choose the next move.
        TraversableState links = state.gameObject.AddComponent<TraversableState>();
        links.UpState = up;
        links.DownState = down;
        links.LeftState = left;
        links.RightState = right;
        links.FireState = fire;
    }

    private static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }

    private static AudioSource Sound(GameObject gameObject, string clipName)
    {
        // Each call adds another AudioSource, so an object keeps every one it is given.
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = Clip(clipName);
        return source;
    }
}
