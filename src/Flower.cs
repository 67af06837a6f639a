using System;

// A device as the oven is, with no fire: after its last state the flower dies.
public class Flower : Oven
{
    public event Action Died
    {
        add { ChickenOnFire += value; }
        remove { ChickenOnFire -= value; }
    }
}
