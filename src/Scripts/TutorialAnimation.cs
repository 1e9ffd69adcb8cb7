/*
 * Steps a tutorial Animator through five pictures named by the triggers "0" to "4". Forward and
 * back buttons move the current index.
 */
using UnityEngine;

public class TutorialAnimation : MonoBehaviour
{
    private Animator animator;
    private int currentState;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void IncreaseTutorialPicture()
    {
        currentState++;
        // The index is clamped, so pressing past either end fires the same trigger again.
        currentState = Mathf.Clamp(currentState, 0, 4);
        // Resets all five triggers so only the new one stays pending and no earlier press fires
        // later.
        animator.ResetTrigger("0");
        animator.ResetTrigger("1");
        animator.ResetTrigger("2");
        animator.ResetTrigger("3");
        animator.ResetTrigger("4");
        animator.SetTrigger(currentState.ToString());
    }

    public void DecreaseTutorialPicture()
    {
        currentState--;
        currentState = Mathf.Clamp(currentState, 0, 4);
        animator.ResetTrigger("0");
        animator.ResetTrigger("1");
        animator.ResetTrigger("2");
        animator.ResetTrigger("3");
        animator.ResetTrigger("4");
        animator.SetTrigger(currentState.ToString());
    }
}
