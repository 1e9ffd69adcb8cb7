using UnityEngine;

public class rotate : MonoBehaviour
{
    public int Xvalue, Yvalue, Zvalue;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Values are degrees per second around each axis, scaled by frame time.
        gameObject.transform.Rotate(new Vector3(Xvalue, Yvalue, Zvalue) * Time.deltaTime);
    }
}
