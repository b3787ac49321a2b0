/*
 * Base for clickable objects whose two virtual click hooks return null unless overridden.
 */
using UnityEngine;
using VikingCrew.Tools.UI;

public class InteractableObj : MonoBehaviour
{
    public bool interactable = true;

    public virtual InteractableObj EntryClick(PlayerController player)
    {
        return null;
    }

    public virtual InteractableObj OnClick()
    {
        return null;
    }
}
