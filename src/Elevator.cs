/*
 * Cycles a device through its child states on a timer: TickCoroutine shows each state in turn,
 * waits TicksPerState × TickLength seconds and wraps to the first, raising PeopleOutside whenever
 * it shows PeopleOutsideState. Awake collects the states, so the children must exist before it
 * runs, and the coroutine only ticks once something starts it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public State PeopleOutsideState;
    public int TicksPerState;

    private State[] _states;

    public event Action PeopleOutside;

    public State CurrentState { get; private set; }

    public float TickLength { get; set; }

    public bool IsPeopleOutside { get { return CurrentState == PeopleOutsideState; } }

    private void Awake()
    {
        // Inactive children are included and come in hierarchy order, so index 0 is the first
        // child built.
        _states = GetComponentsInChildren<State>(true);
        CurrentState = _states[0];
        TickLength = 1;
    }

    private void Start()
    {
        CurrentState.Visible = true;
    }

    public IEnumerator TickCoroutine()
    {
        // The index wraps with the modulo: with the three elevator states it shows 0, 1, 2, 0, and
        // so on, never ending.
        for (int index = 0; true; index = (index + 1) % _states.Length)
        {
            Show(_states[index]);
            if (IsPeopleOutside && PeopleOutside != null)
            {
                PeopleOutside();
            }
            // With TicksPerState 5 and TickLength 1 this waits 5 seconds; a smaller TickLength
            // speeds every state up.
            yield return new WaitForSeconds(TicksPerState * TickLength);
        }
    }

    public void Reset()
    {
        // This does not restart a running TickCoroutine, whose next tick shows the state after the
        // one it last showed.
        Show(_states[0]);
    }

    private void Show(State state)
    {
        CurrentState.Visible = false;
        CurrentState = state;
        CurrentState.Visible = true;
    }
}
