/*
 * Steers a NavMeshAgent toward whatever object Follow last set, refreshing the destination every
 * frame. It also keeps this guide object close to the buddy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BuddyGuide : MonoBehaviour
{
    private GameObject target;
    public NavMeshAgent agent;
    public GameObject buddy;

    public void Follow(GameObject target)
    {
        this.target = target;
    }

    public void GoTo(Vector3 destination)
    {
        agent.destination = destination;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if(target != null)
        {
            GoTo(target.transform.position);
        }

        // A guide more than 5 units from the buddy jumps back onto the buddy's position, which
        // caps how far it can lead.
        if(Vector3.Distance(buddy.transform.position, transform.position) > 5.0f)
        {
            transform.position = buddy.transform.position;
        }
    }

    IEnumerator ResetFollow()
    {
        while (true)
        {
            transform.position = buddy.transform.position;

            yield return new WaitForSeconds(3);
        }
    }
}
