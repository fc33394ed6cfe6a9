using UnityEngine;

/// <summary>
/// A building in the world. It starts producing, since a loaded building is finished; placing a
/// purchase starts its construction.
/// </summary>
public class RuntimeBuilding : MonoBehaviour
{
    public enum State { Produce, constructing, WaitingGrab }

    public State state = State.Produce;
    public BuildingData data;
    public bool walkThrough = false;

    public void Place()
    {
        state = State.constructing;
    }
}
