/*
 * Holds references to neighbouring States for up, down, left, right and fire; nothing in this
 * class reads them.
 */
using UnityEngine;

public class TraversableState : MonoBehaviour
{
    public State UpState;
    public State DownState;
    public State LeftState;
    public State RightState;
    public State FireState;
}
