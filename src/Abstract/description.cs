//one text entry of an atlas table: a name and its descriptions
[System.Serializable]
public class description
{
    public string name, simple_description, full_description, favour_description;
}
