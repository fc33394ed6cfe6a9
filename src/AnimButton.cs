/*
 * Plays an optional Animator "Pressed" trigger on pointer click, then invokes onClick listeners.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class AnimButton : UIBehaviour, IPointerClickHandler
{

    public UnityEvent onClick;

    private Animator anim;

    void Awake()
    {
        // Null without an Animator; clicks then skip the animation but still invoke onClick.
        anim = GetComponent<Animator>();
    }


    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData e)
    {
        if (anim != null)
        {
            anim.SetTrigger("Pressed");
        }
        onClick.Invoke();
    }

    #endregion


}
