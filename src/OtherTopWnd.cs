/*
 * Assigns window background sprites to the listed objects each time this component is enabled.
 * Only objects active in the hierarchy take a sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherTopWnd : MonoBehaviour {

    public GameObject[] ChengeObj;
    public Sprite[] WndImg;

    public void UpdateBG()
    {
        int count = 0;
        foreach(var obj in ChengeObj)
        {
            if(obj.activeInHierarchy)
            {
                obj.transform.GetComponent<Image>().sprite = WndImg[count];
                // The index advances only for active objects and wraps, so with two sprites the
                // active objects alternate between them.
                count = (count + 1) % WndImg.Length;
            }
        }
    }

    void OnEnable()
    {
        UpdateBG();
    }
}
