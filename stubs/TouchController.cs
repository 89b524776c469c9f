// Replacement for TouchController, the on-screen stick of an asset-store input kit that can't be had
// here: its axes are the ones the host's `stick` command sets on the stand-in's input.
using UnityEngine;

public class TouchController : MonoBehaviour
{
    public float GetAxis(string axisName) => Input.GetAxis(axisName);
}
