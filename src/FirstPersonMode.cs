/*
 * Switches between the overview and first-person view. It moves the actor, toggles two lists of
 * objects in opposite directions, and changes the colliders and UI of every RuntimeBuilding in the
 * scene. CancelFirstPerson reverses each step of StartFirstPersonModeAt.
 */
using UnityEngine;

public class FirstPersonMode : MonoBehaviour
{
	public	Transform actor;
	public GameObject[] EnabledObjects;
	public GameObject[] DisabledObjects;
	
	public void StartFirstPersonModeAt(Vector3 position, Quaternion rotation)
	{
		actor.position = position;
		actor.rotation = rotation;
		// IMPORTANT
		SetBuildingsTrigger(false);

		foreach (GameObject go in DisabledObjects)
		{
			go.SetActive(false);
		}

		foreach (GameObject go in EnabledObjects)
		{
			go.SetActive(true);
		}

		// Disables the canvas in buildings because it scrambles the first person view.
		SetBuildingsCanvases(false);

	}

    public void CancelFirstPerson()
    {
        SetBuildingsTrigger(true);

        foreach (GameObject go in DisabledObjects)
        {
            go.SetActive(true);
        }

		foreach (GameObject go in EnabledObjects)
		{
			go.SetActive(false);
		}

        SetBuildingsCanvases(true);
    }

    void SetBuildingsCanvases(bool state)
	{
		// Covers the Image and Text components on active children of each building.
		foreach(RuntimeBuilding building in FindObjectsOfType<RuntimeBuilding>())
		{
			foreach (UnityEngine.UI.Image i in building.GetComponentsInChildren<UnityEngine.UI.Image>())
				i.enabled = state;

			foreach (UnityEngine.UI.Text i in building.GetComponentsInChildren<UnityEngine.UI.Text>())
				i.enabled = state;
		}

	}

	/// <summary>
	/// Buildings flagged walkThrough are left alone. The rest get solid colliders in first person
	/// so the actor collides with them, and trigger colliders again afterwards, which the placement
	/// overlap count relies on. Restoring also enables each collider.
	/// </summary>
	static void SetBuildingsTrigger(bool isTrigger)
	{
		foreach(RuntimeBuilding building in FindObjectsOfType<RuntimeBuilding>())
		{
            if (!building.walkThrough)
            {
                var colliders = building.GetComponents<Collider>();
                foreach (var col in colliders)
                {
                    col.isTrigger = isTrigger;
                    if (isTrigger)
                        col.enabled = true;
                }
            }
        }
	}
}
