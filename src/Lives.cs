/*
 * Steps through the life-indicator States found among its children in hierarchy order, showing one
 * at a time. The game is over once the state reached is GameOverState. Awake collects the states
 * and Start shows the first, so MoveNext and Reset assume both have run.
 */
using UnityEngine;

public class Lives : MonoBehaviour
{
    public State GameOverState;

    private State[] _states;

    private int _index;

    public State CurrentState { get; private set; }

    public bool IsGameOver { get { return CurrentState == GameOverState; } }

    private void Awake()
    {
        _states = GetComponentsInChildren<State>(true);
        CurrentState = _states[0];
    }

    private void Start()
    {
        CurrentState.Visible = true;
    }

    public void MoveNext()
    {
        CurrentState.Visible = false;
        CurrentState = _states[++_index];
        CurrentState.Visible = true;
    }

    public void Reset()
    {
        CurrentState.Visible = false;
        CurrentState = _states[_index = 0];
        CurrentState.Visible = true;
    }
}
