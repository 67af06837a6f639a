// The bed goes round its states as the elevator does, while Drataren lies in it;
// no people come to it, and its ticks stay a second long.
public class Bed : Elevator
{
}
