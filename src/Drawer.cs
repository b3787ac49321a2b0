using UnityEngine;

public class Drawer : InteractableObj
{
    public float openAmount;

    bool open = false;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Toggles the drawer. Opening moves it openAmount down its local up axis, and closing moves it
    /// back by the same amount.
    /// </summary>
    public override InteractableObj EntryClick(PlayerController player)
    {
        if(open == true)
        {
            this.transform.Translate(Vector3.up * openAmount);
            open = false;
            
        }
        else
        {
            this.transform.Translate(Vector3.up * -openAmount);
            open = true;
        }
        
        return null;
    }
}
