//one text entry of an atlas table: a name and its descriptions
[System.Serializable]
public class description
{
    public string name;
    public string simple_description;
    public string full_description;
    public string favour_description;
}
