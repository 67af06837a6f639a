/*
 * Moves the player's figure between State objects: each frame it reads the arrow keys and Space,
 * follows the matching link in the current state's TraversableState and shows the new state. It
 * raises events when the move changes screen, enters or leaves the bed, or lands on a checking or
 * watering state. Every link comes from the scene's builder, and _state must be set by Start
 * before the first Update or IsOnTopScreen runs.
 */
using System;
using UnityEngine;

public class Drataren : MonoBehaviour
{
    public State StartState;
    public State InBedState;
    public State CheckingComputerState;
    public State CheckingOvenState;
    public State WateringFlowerState;
    public Transform TopScreen;

    private State _state;

    public event Action IsOnTopScreenChanged;

    public event Action IsInBedChanged;

    public event Action CheckingComputer;

    public event Action CheckingOven;

    public event Action WateringFlower;

    public bool Disabled { get; set; }

    /// <summary>
    /// The screen is decided by where the state object sits in the hierarchy: states built under
    /// TopScreen count as top and all others as bottom.
    /// </summary>
    public bool IsOnTopScreen { get { return _state.transform.IsChildOf(TopScreen); } }

    public bool IsInBed { get { return _state == InBedState; } }

    private void Start()
    {
        Reset();
    }

    private void Update()
    {
        if (Disabled)
            return;
        // Keys are tested in the order up, down, left, right, Space, so when two arrive in one
        // frame only the first in that order moves; a null link means that key does nothing here.
        TraversableState links = _state.GetComponent<TraversableState>();
        State next = Input.GetKeyDown(KeyCode.UpArrow) ? links.UpState
            : Input.GetKeyDown(KeyCode.DownArrow) ? links.DownState
            : Input.GetKeyDown(KeyCode.LeftArrow) ? links.LeftState
            : Input.GetKeyDown(KeyCode.RightArrow) ? links.RightState
            : Input.GetKeyDown(KeyCode.Space) ? links.FireState
            : null;
        if (next != null)
        {
            MoveTo(next);
        }
    }

    public void Reset()
    {
        // Show is used instead of MoveTo, so a reset raises none of the events even when it
        // changes screen or leaves the bed.
        Show(StartState);
    }

    private void MoveTo(State state)
    {
        // Both flags are taken before Show so that each event fires only on a real change, for
        // example By Computer to Top Stairs stays on top and raises nothing.
        bool wasOnTopScreen = IsOnTopScreen;
        bool wasInBed = IsInBed;
        Show(state);
        if (IsOnTopScreen != wasOnTopScreen && IsOnTopScreenChanged != null)
        {
            IsOnTopScreenChanged();
        }
        if (IsInBed != wasInBed && IsInBedChanged != null)
        {
            IsInBedChanged();
        }
        // These fire on every entry, so going back and forth between By Computer and Checking
        // Computer raises CheckingComputer each time.
        if (state == CheckingComputerState && CheckingComputer != null)
        {
            CheckingComputer();
        }
        if (state == CheckingOvenState && CheckingOven != null)
        {
            CheckingOven();
        }
        if (state == WateringFlowerState && WateringFlower != null)
        {
            WateringFlower();
        }
    }

    private void Show(State state)
    {
        // _state is null only before the first Show, from Start.
        if (_state != null)
        {
            _state.Visible = false;
        }
        _state = state;
        _state.Visible = true;
    }
}
