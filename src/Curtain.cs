/*
 * Clicking an open curtain closes it and every curtain under the same parent. Each one is set to
 * its own stored x scale and x position and marked closed and not interactable.
 */
using UnityEngine;

public class Curtain : InteractableObj
{

    bool open = true;
    public float xScale;
    public float xPosition;

    public override InteractableObj EntryClick(PlayerController player)
    {
        if( open )
        {
            // GetComponentsInChildren also returns this curtain, so it closes along with its
            // siblings.
            Curtain[] curtains = transform.parent.GetComponentsInChildren<Curtain>();
            foreach(Curtain c in curtains)
            {
                c.Close();
            }
        }

        return null;
    }

    public void Close()
    {
        transform.localScale = new Vector3(xScale, transform.localScale.y, transform.localScale.z);
        transform.localPosition = new Vector3(xPosition, transform.localPosition.y, transform.localPosition.z);
        open = false;
        interactable = false;
    }

    public bool isOpen() {
        return open;
    }
}
