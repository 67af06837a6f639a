/*
 * Advances through the child States on a timer and raises ChickenOnFire after the last one has
 * been shown for its full time. TickCoroutine shows each state for TicksPerState × TickLength
 * seconds and reads TickLength at every wait, so a controller can speed up a run already in
 * progress. MoveBack and Reset rewind the index the coroutine is using, which delays the event.
 */
using System;
using System.Collections;
using UnityEngine;

public class Oven : MonoBehaviour
{
    public State OnFireState;
    public int TicksPerState;

    private State[] _states;

    private int _index;

    public event Action ChickenOnFire;

    public State CurrentState { get; private set; }

    public float TickLength { get; set; }

    public bool IsChickenOnFire { get { return CurrentState == OnFireState; } }

    private void Awake()
    {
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
        _index = 0;
        while (_index < _states.Length)
        {
            CurrentState.Visible = false;
            CurrentState = _states[_index];
            CurrentState.Visible = true;
            yield return new WaitForSeconds(TicksPerState * TickLength);
            _index++;
        }
        if (ChickenOnFire != null)
        {
            ChickenOnFire();
        }
    }

    public bool MoveBack()
    {
        if (_index == 0)
            return false;
        _index--;
        CurrentState.Visible = false;
        CurrentState = _states[_index];
        CurrentState.Visible = true;
        return true;
    }

    public bool Reset()
    {
        if (_index == 0)
            return false;

        _index = 0;
        CurrentState.Visible = false;
        CurrentState = _states[_index];
        CurrentState.Visible = true;
        return true;
    }
}
