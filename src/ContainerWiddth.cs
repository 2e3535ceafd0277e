using UnityEngine;
using System.Collections;

public class ContainerWiddth : MonoBehaviour {
    public RectTransform Child;
    RectTransform rect;

	// Use this for initialization
	void Start () 
    {
        rect = GetComponent<RectTransform>();
        StartCoroutine(Wait());
	}

    IEnumerator Wait()
    {
        // Width is read once, a second after Start; later changes to Child aren't followed.
        yield return new WaitForSeconds(1);
        // Height is kept; width becomes Child's plus 200, so 800 gives 1000.
        rect.sizeDelta = new Vector2(Child.rect.width + 200f, rect.rect.height);
    }

	// Update is called once per frame
	void Update () {
	    	
	}
}
