using UnityEngine;
using UnityEngine.AI;

public class MoveTo : MonoBehaviour
{
    public Transform goal;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The goal is re-read every frame so the agent follows a moving target; goal must not be
        // null.
        GetComponent<NavMeshAgent>().destination = goal.position;
    }
}
