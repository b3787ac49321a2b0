/*
 * Toggles a set of light objects and a lamp's emissive material from a wall switch, flipping the
 * switch model 180 degrees each time.
 */
using UnityEngine;

public class Lightswitch : InteractableObj
{
    public GameObject[] lights;
    private bool lightsOn;

    [SerializeField]
    GameObject lamp;

    public bool allowOff = true;
    public bool startOn = true;
    void Start()
    {
        // Only the switch rotation and lamp emission are set to match startOn; the lights keep
        // their scene state.
        lightsOn = startOn;

        if(!lightsOn)
        {
            transform.Rotate(180, 0, 0);
        }
        if (lamp && !lightsOn)
        {
            lamp.GetComponent<MeshRenderer>().materials[1].DisableKeyword("_EMISSION");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        // Turning on is always allowed; turning off only when allowOff, so with it false a lit
        // switch stays on.
        if((lightsOn && allowOff) || !lightsOn)
        {
            transform.Rotate(180, 0, 0);
            GetComponent<AudioSource>().Play();
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].SetActive(!lightsOn);
            }
            if (lightsOn && lamp)
            {
                lamp.GetComponent<MeshRenderer>().materials[1].DisableKeyword("_EMISSION");
            }
            else if (lamp)
            {
                lamp.GetComponent<MeshRenderer>().materials[1].EnableKeyword("_EMISSION");
            }
            // Uses the old state: the outline hides once the lights are on and shows again when
            // they are turned off.
            GetComponent<cakeslice.Outline>().enabled = lightsOn;
            lightsOn = !lightsOn;
        }
        
        return null;
    }
}
