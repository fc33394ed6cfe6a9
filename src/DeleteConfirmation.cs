/*
 * Runs the deleteAction assigned by whoever opened the popup, then closes the Popup on the same
 * object.
 */
using UnityEngine;

public class DeleteConfirmation : MonoBehaviour
{
    public System.Action deleteAction;

    public void ConfirmDeletion()
    {
        deleteAction.Invoke();
        GetComponent<Popup>().Close();
    }
}
