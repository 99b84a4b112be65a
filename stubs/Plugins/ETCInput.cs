// Stand-in for the touch-joystick asset's input class: the joystick's axes come from the engine's Input axes.
using UnityEngine;

public static class ETCInput
{
    public static float GetAxis(string axisName) => Input.GetAxis(axisName);
}
