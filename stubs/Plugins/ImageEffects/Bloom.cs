// Stand-in for Unity's Standard Assets image effect Bloom (legacy Image Effects package, not served): keeps the settings the code copies
// between cameras; nothing is drawn, so no glow is added.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public partial class Bloom : MonoBehaviour
{
	public float bloomIntensity = 0.5f;
	public float bloomThreshhold = 0.5f;
	public int bloomBlurIterations = 2;
	public float sepBlurSpread = 2.5f;
}
