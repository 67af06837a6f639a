/*
 * Runs the game loop. It wires the character's actions and each hazard's events to scoring and
 * life loss, and drives every hazard timer from one shared tick length that shrinks each second.
 * StartGame enables the character, the acceleration coroutine and each hazard's TickCoroutine. A
 * hazard failure calls LifeLost, which stops all timers, waits, advances the lives display, and
 * then either restarts the timers or raises GameOver with the final score. Awake subscribes to the
 * other components' events, so all of them must be assigned first.
 */
using System;
using System.Collections;
using UnityEngine;

public class StateController : MonoBehaviour
{
    public Drataren Drataren;
    public Score Score;
    public Lives Lives;
    public Elevator Elevator;
    public Bed Bed;
    public Computer Computer;
    public Oven Oven;
    public Flower Flower;    
    /// <summary>
    /// Starting seconds per tick; StartGame copies it into _tickLength.
    /// </summary>
    public float TickLength;
    /// <summary>
    /// Multiplier applied once per second: 0.99 turns a 1 s tick into about 0.904 s after ten
    /// seconds.
    /// </summary>
    public float Acceleration;
    public float HardAcceleration;

    private bool _isHardGame;
    private float _tickLength;
  
    public event Action<int> GameOver;

    public event Action<bool> FocusChanged;

    private void Awake()
    {
        // Character input stays off until StartGame.
        Drataren.Disabled = true;
        Drataren.IsOnTopScreenChanged += Drataren_IsOnTopScreenChanged;
        Drataren.IsInBedChanged += Drataren_IsInBedChanged;
        Drataren.CheckingComputer += Drataren_CheckingComputer;
        Drataren.CheckingOven += Drataren_CheckingOven;
        Drataren.WateringFlower += Drataren_WateringFlower;
        Elevator.PeopleOutside += Elevator_PeopleOutside;
        Computer.Raid += Computer_Raid;
        Oven.ChickenOnFire += Oven_ChickenOnFire;
        Flower.Died += Flower_Died;
    }

    public void StartGame(bool isHard)
    {
        Drataren.Disabled = false;
        _isHardGame = isHard;
        _tickLength = TickLength;
        // Started by name so that StopCoroutine("Tick") can stop it later.
        StartCoroutine("Tick");
        Elevator.TickLength = _tickLength;
        // Each hazard runs its coroutine on itself, so its own StopAllCoroutines ends it.
        Elevator.StartCoroutine(Elevator.TickCoroutine());
        Computer.TickLength = _tickLength;
        Computer.StartCoroutine(Computer.TickCoroutine());
        Oven.TickLength = _tickLength;
        Oven.StartCoroutine(Oven.TickCoroutine());
        Flower.TickLength = _tickLength;
        Flower.StartCoroutine(Flower.TickCoroutine());
    }

    /// <summary>
    /// Restores every component to its first state but starts no timers; StartGame must follow.
    /// </summary>
    public void ResetGame()
    {
        Drataren.Reset();
        Score.Reset();
        Lives.Reset();
        Elevator.Reset();
        Bed.StopAllCoroutines();
        Bed.Reset();
        Computer.Reset();
        Oven.Reset();
        Flower.Reset();
    }

    /// <summary>
    /// Costs a life on demand and is ignored while input is disabled, including the pause after a
    /// lost life.
    /// </summary>
    public void Suicide()
    {
        if (Drataren.Disabled)
            return;
        LifeLost();
    }

    private IEnumerator Tick()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            // Compounds every second and is pushed to each hazard; the Oven picks the new length
            // up at its next wait.
            _tickLength *= (_isHardGame ? HardAcceleration : Acceleration);
            Elevator.TickLength = _tickLength;
            Computer.TickLength = _tickLength;
            Oven.TickLength = _tickLength;
            Flower.TickLength = _tickLength;
        }
    }

    private void Drataren_IsOnTopScreenChanged()
    {
        if (FocusChanged != null)
        {
            FocusChanged(Drataren.IsOnTopScreen);
        }
    }

    private void Drataren_IsInBedChanged()
    {
        if (Drataren.IsInBed)
        {
            Bed.StartCoroutine(Bed.TickCoroutine());
        }
        else
        {
            Bed.StopAllCoroutines();
            Bed.Reset();
        }
        // Leaving bed while the elevator has people outside costs a life.
        if (!Drataren.IsInBed && Elevator.IsPeopleOutside)
        {
            if (FocusChanged != null)
            {
                FocusChanged(true);
            }
            StartCoroutine(Elevator.CurrentState.FlashAllCoroutine());
            LifeLost();
        }
    }

    private void Drataren_CheckingComputer()
    {
        if (Computer.MoveBack())
        {
            Score.Value += 1;
        }
    }

    private void Drataren_CheckingOven()
    {
        // Putting out a fire is worth 5 and returns the oven to its first state. Otherwise each
        // single rewind is worth 1.
        if (Oven.IsChickenOnFire && Oven.Reset())
        {
            Score.Value += 5;
        }
        else if (Oven.MoveBack())
        {
            Score.Value += 1;
        }
    }

    private void Drataren_WateringFlower()
    {
        if (Flower.MoveBack())
        {
            Score.Value += 1;
        }
    }

    private void Elevator_PeopleOutside()
    {
        // People arriving while the character is in bed score 10; arriving at any other time costs
        // a life.
        if (Drataren.IsInBed)
        {
            Score.Value += 10;
        }
        else
        {
            if (FocusChanged != null)
            {
                FocusChanged(true);
            }
            StartCoroutine(Elevator.CurrentState.FlashAllCoroutine());
            LifeLost();
        }
    }

    private void Computer_Raid()
    {
        if (FocusChanged != null)
        {
            FocusChanged(true);
        }
        StartCoroutine(Computer.CurrentState.FlashAllCoroutine());
        LifeLost();
    }

    private void Oven_ChickenOnFire()
    {
        if (FocusChanged != null)
        {
            FocusChanged(false);
        }
        StartCoroutine(Oven.CurrentState.FlashAllCoroutine());
        LifeLost();
    }

    private void Flower_Died()
    {
        if (FocusChanged != null)
        {
            FocusChanged(false);
        }
        StartCoroutine(Flower.CurrentState.FlashAllCoroutine());
        LifeLost();
    }

    /// <summary>
    /// Plays this object's own AudioSource, then flashes the lives display and runs the pause
    /// sequence.
    /// </summary>
    private void LifeLost()
    {
        audio.Play();
        StartCoroutine(Lives.CurrentState.FlashFirstSpecialCoroutine());
        StartCoroutine(LifeLostCoroutine());
    }

    /// <summary>
    /// Stops every timer before the pause. _tickLength is not reset, so the speed carries over, and
    /// on restart the Oven begins again from its first state.
    /// </summary>
    private IEnumerator LifeLostCoroutine()
    {
        StopCoroutine("Tick");
        Elevator.StopAllCoroutines();
        Computer.StopAllCoroutines();
        Oven.StopAllCoroutines();
        Flower.StopAllCoroutines();
        Drataren.Disabled = true;
        yield return new WaitForSeconds(1);
        // Lives advance one second after the failure. The next check waits another second, so the
        // roughly one-second flash coroutines finish first.
        Lives.MoveNext();
        yield return new WaitForSeconds(1);
        if (!Lives.IsGameOver)
        {
            if (FocusChanged != null)
            {
                FocusChanged(Drataren.IsOnTopScreen);
            }
            StartCoroutine("Tick");
            Elevator.StartCoroutine(Elevator.TickCoroutine());
            Computer.StartCoroutine(Computer.TickCoroutine());
            Oven.StartCoroutine(Oven.TickCoroutine());
            Flower.StartCoroutine(Flower.TickCoroutine());
            Drataren.Disabled = false;
            yield break;
        }
        // Reached only once the lives display shows GameOverState.
        if (GameOver != null)
        {
            GameOver(Score.Value);
        } 
    }
}
