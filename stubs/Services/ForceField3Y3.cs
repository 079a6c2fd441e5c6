// Stand-in for the bosses' force-field effect component (ForceField3Y3, a visual effect asset):
// renders nothing, keeps whether SetEffectOn / SetEffectOff left it on.
using UnityEngine;

public class ForceField3Y3 : MonoBehaviour
{
    public bool effectOn;

    public void SetEffectOn()
    {
        effectOn = true;
    }

    public void SetEffectOff()
    {
        effectOn = false;
    }
}
