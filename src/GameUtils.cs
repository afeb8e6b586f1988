/*
 * Static help-prompt flags, each set once its prompt has shown, shared across scenes.
 */
using UnityEngine;

public class GameUtils
{
    public static bool Help_PlantSeleted = false;
    public static bool Help_PlantUnSeleted = false;
    public static bool Help_PlantUI = false;
}
