// Stand-in for the VHS post-process asset (not the asset): the fast-forward screen effect, only switched on and off.
using UnityEngine;

/// <summary>
/// The VHS screen effect shown while a cut scene fast-forwards; the game only switches it with <c>enabled</c>.
/// </summary>
public class VHSPostProcessEffect : MonoBehaviour
{
}
