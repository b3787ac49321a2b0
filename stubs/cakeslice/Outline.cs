// Stand-in for the cakeslice Outline asset (not the asset): the highlight effect, only switched on and off.
using UnityEngine;

namespace cakeslice
{
    /// <summary>
    /// The outline highlight on an object; the game only switches it with <c>enabled</c>.
    /// </summary>
    public class Outline : MonoBehaviour
    {
    }
}
