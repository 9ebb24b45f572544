/*
 * Fills a purchase popup with the stars owned, the price and the balance left, and enables the buy
 * button only when the balance is not negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCosPopup : MonoBehaviour {

    public Text HaveStar;
    public Text PayStar;
    public Text SubtotalStar;
    public Animator ButtonAnim;

    public void Set(int have, int pay)
    {
        // For example, 5 stars owned and a price of 8 give -3, which turns the balance red and
        // disables the button.
        int subtal = have - pay;

        HaveStar.text = have.ToString();
        PayStar.text = pay.ToString();
        SubtotalStar.text = subtal.ToString();

        if(subtal < 0)
        {
            SubtotalStar.color = Color.red;
            ButtonAnim.SetTrigger("Disabled");
            ButtonAnim.transform.GetComponent<Button>().interactable = false;
        }
        else
        {
            SubtotalStar.color = Color.white;
            ButtonAnim.SetTrigger("Normal");
            ButtonAnim.transform.GetComponent<Button>().interactable = true;
        }
    }

    void Start()
    {
    }
}
