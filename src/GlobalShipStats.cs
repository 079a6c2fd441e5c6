/*
 * Static ship stats shared across scripts: a name, upgrade levels, speed and turn values kept
 * separately for in orbit and out of orbit, and fuel consumption.
 */
using UnityEngine;
using UnityEngine.UI;

public static class GlobalShipStats
{
    public static string shipName = "Space Rocket";
    public static int shipVelLevel = 1;
    public static float shipVelocityOutOfOrbit = 2f;
    public static float shipVelocityInOrbit = 100f;

    public static int shipTurnLevel = 1;
    public static float shipTurnSpeedOutOfOrbit = 20f;
    public static float shipTurnSpeedInOrbit = 4f;

    public static int shipFuelLevel = 1;
    public static float shipFuelConsumption = 48f;
}
