using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player Instance;

    public int Level;
    public int Exp;
    public Resource energy;
    public Resource[] resources;

    void Awake()
    {
        Instance = this;
    }

    public int GetResourceValueByName(string resourceName)
    {
        foreach (var r in resources)
        {
            if (r.name == resourceName)
                return r.count;
        }
        return 0;
    }
}
