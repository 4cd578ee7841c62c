using UnityEngine.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Base for UI panels. Every updateDisplay overload does nothing here, so a subclass shows only the
/// kinds it overrides.
/// </summary>
public class displayManager : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public virtual void updateDisplay(runic r)
    {
        
    }
    
    public virtual void updateDisplay(runicData r)
    {
        
    }
    
    public virtual void updateDisplay(string title, string content)
    {
        
    }
    
    public virtual void updateDisplay(abstractNode n)
    {
        
    }
}
