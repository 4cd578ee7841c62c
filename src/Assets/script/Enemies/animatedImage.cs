using UnityEngine;

//floating image (the gift box of a spoil drop)
public class animatedImage : MonoBehaviour
{
    public SpriteRenderer image;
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

    public void setDisplayValue(Sprite sprite, Color color)
    {
        image.sprite = sprite;
        image.color = color;
    }

    //float up from now on and disappear after stayTime seconds
    public void movingUp(float stayTime = 1f)
    {
        moving = true;
        Destroy(gameObject, stayTime);
    }
}
