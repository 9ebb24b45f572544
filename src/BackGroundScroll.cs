/*
 * Scrolls a renderer's material texture offset each frame at a set speed, while a coroutine
 * started in Start periodically wraps the offset back toward zero. Update moves the offset and the
 * coroutine trims it every ten seconds.
 */
using UnityEngine;
using System.Collections;

public class BackGroundScroll : MonoBehaviour {

    private Renderer myRend;
    public Vector2 speed = new Vector2(1f, 1f);

	// Use this for initialization
	void Start () {
        myRend = GetComponent<Renderer>();
        StartCoroutine(offsetIni());
	}

    IEnumerator offsetIni()
    {
        while(true)
        {
            float newX = myRend.material.mainTextureOffset.x;
            float newY = myRend.material.mainTextureOffset.y;

            // The remainder keeps each offset component's magnitude below one while keeping its
            // sign, so repeated additions never let the offset grow without bound.
            newX %= 1.0f;
            newY %= 1.0f;

            myRend.material.mainTextureOffset = new Vector2(newX, newY);

            yield return new WaitForSeconds(10.0f);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // Speed is divided by 100, so a speed of (1, 1) moves the offset by 0.01 per second on
        // each axis.
        myRend.material.mainTextureOffset += speed * Time.deltaTime / 100;
	}
}
