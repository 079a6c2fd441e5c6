/*
 * A plain data holder for one ship's stats, shaped like GlobalShipStats, and the constructor
 * copies each argument unchanged into its field.
 */
using UnityEngine;

public class SpaceShip
{
    public string name;
    public int velLevel;
    public float velocityOOO;
    public float velocityIO;
    public int turnLevel;
    public float turnOOO;
    public float turnIO;
    public int fuelLevel;
    public float fuelConsumption;

    /// <summary>
    /// Arguments come in the order name, velocity level, velocityOOO, velocityIO, turn level,
    /// turnOOO, turnIO, fuel level, fuel consumption.
    /// </summary>
    public SpaceShip(string newName, int newVelLevel, float newVelOOO, float newVelIO, int newTurnLevel, float newTurnOOO, float newTurnIO, int newFuelLevel, float newFuelCons)
    {
        name = newName;
        velLevel = newVelLevel;
        velocityOOO = newVelOOO;
        velocityIO = newVelIO;
        turnLevel = newTurnLevel;
        turnOOO = newTurnOOO;
        turnIO = newTurnIO;
        fuelLevel = newFuelLevel;
        fuelConsumption = newFuelCons;
    }
}
