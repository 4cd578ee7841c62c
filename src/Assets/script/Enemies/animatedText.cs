using UnityEngine;
using TMPro;

//floating text on the damage-text prefabs: set it on the prefab, Instantiate, then movingUp the copy
public class animatedText : MonoBehaviour
{
    public TextMeshProUGUI text;
    public float riseSpeed = 1f;
    bool moving;

    // Update is called once per frame
    void Update()
    {
        if (moving)
        {
            transform.position += new Vector3(0, riseSpeed * Time.deltaTime, 0);
        }
    }

    public void setDisplayValue(string prefix, string content, Color color)
    {
        setDisplayValue(prefix, content, "", color);
    }

    public void setDisplayValue(string prefix, string content, string postfix, Color color)
    {
        text.text = prefix + content + postfix;
        text.color = color;
    }

    public void setStarupDisplay(int star)
    {
        string stars = "";
        for (int i = 0; i < star; i++)
        {
            stars += "<sprite=\"star\" index=0 color=\"#FFEF00\">";
        }
        setDisplayValue("", stars, " UP!", Color.yellow);
    }

    //float up from now on and disappear after stayTime seconds
    public void movingUp(float stayTime = 1f)
    {
        moving = true;
        Destroy(gameObject, stayTime);
    }
}
