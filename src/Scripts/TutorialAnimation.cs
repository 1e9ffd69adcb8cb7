using UnityEngine;

public class TutorialAnimation : MonoBehaviour
{
    private Animator an;
    private int currentState;
    // Start is called before the first frame update
    void Start()
    {
        an = GetComponent<Animator>();
    }

    public void IncreaseTutorialPicture()
    {
        currentState++;
        currentState = Mathf.Clamp(currentState, 0, 4);
        an.ResetTrigger("0");
        an.ResetTrigger("1");
        an.ResetTrigger("2");
        an.ResetTrigger("3");
        an.ResetTrigger("4");
        an.SetTrigger(currentState.ToString());
    }

    public void DecreaseTutorialPicture()
    {
        currentState--;
        currentState = Mathf.Clamp(currentState, 0, 4);
        an.ResetTrigger("0");
        an.ResetTrigger("1");
        an.ResetTrigger("2");
        an.ResetTrigger("3");
        an.ResetTrigger("4");
        an.SetTrigger(currentState.ToString());
    }
}
