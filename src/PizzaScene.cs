/*
 * Its public methods hide the first pizza object and show the second, while Start and Update do
 * nothing.
 */
using UnityEngine;

public class PizzaScene : MonoBehaviour
{
    public GameObject pizza1,pizza2;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Pizza1Activation()
    {
        pizza1.SetActive(false);

    }

    public void Pizza2Activation()
    {
        pizza2.SetActive(true);
    }
}
