using UnityEngine;
using TMPro;

public class textDisplay : displayManager
{

    public TextMeshProUGUI title;
    public TextMeshProUGUI description;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Writes the title and content straight into the two text fields.
    /// </summary>
    public override void updateDisplay(string title, string content)
    {
        this.title.text = title;
        this.description.text = content;
    }
}
