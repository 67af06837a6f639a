using System;

// A device as the oven is, with no fire: after its last state comes the raid.
public class Computer : Oven
{
    public event Action Raid
    {
        add { ChickenOnFire += value; }
        remove { ChickenOnFire -= value; }
    }
}
