using System;

[Serializable]
public class Resource
{
    public string name;
    public int count;
}
