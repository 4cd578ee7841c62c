/*
 * Passes trigger stay and exit events for objects tagged Front or FriendlyCreature on this
 * collider to the Enemy on a parent object. This lets a child collider report contacts to that
 * Enemy.
 */
using UnityEngine;

public class rangedAttackManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnTriggerStay(Collider other) {
        if(other.tag == "Front") {
            GetComponentInParent<Enemy>().OnTriggerStay(other);
        }
        if(other.tag == "FriendlyCreature") {
            GetComponentInParent<Enemy>().OnTriggerStay(other);
        }
    }
    
    public void OnTriggerExit(Collider other) {
        if(other.tag == "Front") {
            GetComponentInParent<Enemy>().OnTriggerExit(other);
        }
        if(other.tag == "FriendlyCreature") {
            GetComponentInParent<Enemy>().OnTriggerExit(other);
        }
    }
}
