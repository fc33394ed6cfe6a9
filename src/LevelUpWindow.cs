/*
 * Builds the level-up popup's list of buildings that unlock at the player's current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpWindow : MonoBehaviour
{
    public GameObject UnlockedGameObject;
    // Start is called before the first frame update
    void Start()
    {
        print("start level up popup");
        foreach (var b in  BuildingsDefinitions.Instance.GetAllBuildings())
        {
            // Only buildings whose unlock level equals the level just reached are listed.
            if (b.unlockLevel == Player.Instance.Level)
            {
                // Clones the template under the template's own parent, keeping local layout, and
                // activates the clone. Upgrades can appear too, since GetAllBuildings yields them.
                var unlockedObj = Instantiate(UnlockedGameObject);

                unlockedObj.SetActive(true);
                unlockedObj.transform.SetParent(UnlockedGameObject.transform.parent, false);
                unlockedObj.GetComponent<UnlockedObject>().SetBuilding(b);

                print("new building unlocked");              
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
