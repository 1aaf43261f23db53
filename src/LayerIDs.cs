using UnityEngine;

public class LayerIDs : MonoBehaviour
{
    // LAYER_DEFAULT is a built-in layer, so required to be set
    public static int LAYER_DEFAULT = 0;

    // optionally set ids for these layers
    public static int LAYER_TRANSPARENT_FX = 1;
    public static int LAYER_PICKUPS = 8;
    public static int LAYER_PICKUP_TRIGGERS = 9;
    public static int LAYER_PLAYER = 10;
    public static int LAYER_ENEMIES = 12;
    public static int LAYER_DEAD = 13;

}
