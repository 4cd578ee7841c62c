using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coroutineHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    /// <summary>
    /// Waits selfboard.duration seconds, then turns the background black and clears activated.
    /// </summary>
    public IEnumerator goldenBoardActivation(goldenBoard selfboard)
    {
        yield return new WaitForSeconds(selfboard.duration);
        selfboard.backGround.GetComponent<Renderer>().material.color =  Color.black;
        selfboard.activated= false;
    }
}
