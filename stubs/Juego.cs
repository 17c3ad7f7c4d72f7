// Stand-in for the game's classes that the plug-in reads: only the chip log's fields.
using UnityEngine;

public class ShipItemChipLog : MonoBehaviour
{
    public ClothRope rope;
    public Rigidbody bobberBody;
}

public class ClothRope : MonoBehaviour { }
