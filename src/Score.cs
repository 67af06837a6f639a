/*
 * Shows a value on three digit displays, each a set of child States indexed by digit. Setting
 * Value hides the old digit and shows the new one at each position, so each display's children
 * must be ordered 0 to 9. Larger values wrap per digit: 1234 shows 234.
 */
using UnityEngine;

public class Score : MonoBehaviour
{
    public GameObject FirstDigit;
    public GameObject SecondDigit;
    public GameObject ThirdDigit;

    private State[] _firstStates;
    private State[] _secondStates;
    private State[] _thirdStates;

    private int _value;

    public int Value
    {
        get
        {
            return _value;
        }

        set
        {
            UpdateDigit(_firstStates, (_value / 100) % 10, (value / 100) % 10);
            UpdateDigit(_secondStates, (_value / 10) % 10, (value / 10) % 10);
            UpdateDigit(_thirdStates, _value % 10, value % 10);
            _value = value;
        }
    }

    private void Awake()
    {
        _firstStates = FirstDigit.GetComponentsInChildren<State>(true);
        _secondStates = SecondDigit.GetComponentsInChildren<State>(true);
        _thirdStates = ThirdDigit.GetComponentsInChildren<State>(true);
    }

    private void Start()
    {
        _firstStates[0].Visible = true;
        _secondStates[0].Visible = true;
        _thirdStates[0].Visible = true;
    }

    private void UpdateDigit(State[] states, int from, int to)
    {
        // Skipping an unchanged digit stops that State from being hidden and shown again, which
        // would restart its sound.
        if (from == to) return;
        states[from].Visible = false;
        states[to].Visible = true;
    }

    public void Reset()
    {
        Value = 0;
    }
}
