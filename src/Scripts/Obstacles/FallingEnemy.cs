/*
 * Shows a warning marker at its position, counts TimeToAppear down, then reveals its child object.
 * One second later it swaps the meteor for a crater, and it destroys itself after DisappearTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FallingEnemy : MonoBehaviour
{
    public GameObject ChildObject;
    public float TimeToAppear;
    GameObject Exclam;
    private float DisappearTime = 3f;
    public GameObject Crater;
    public GameObject Meteor;

    // Start is called before the first frame update
    void Start()
    {
        Exclam = Instantiate(Resources.Load("Prefabs/ExclamationMark")) as GameObject;
        Exclam.transform.position = new Vector2(transform.position.x, transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        if (TimeToAppear >= 0)
        {
            TimeToAppear -= Time.deltaTime;
        }
        else
        {
            // Update calls this only once, because the coroutine runs up to its first yield at
            // once and disables this component before the next frame.
            StartCoroutine(Appear());
        }
    }

    IEnumerator Appear()
    {
        enabled = false;
        Destroy(Exclam);
        ChildObject.SetActive(true);
        StartCoroutine(EnableCrater());
        yield return new WaitForSeconds(DisappearTime);
        Destroy(gameObject);
    }

    IEnumerator EnableCrater()
    {
        // Waits one second after the child appears before showing the crater.
        yield return new WaitForSeconds(1f);
        Crater.SetActive(true);
        Meteor.SetActive(false);
    }
}
