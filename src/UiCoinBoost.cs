/*
 * Floating coin amount label. Show places it at a position, writes the amount with a plus sign
 * when it is positive (50 as +50, -200 as -200, 0 as 0) and triggers SHOW. UiCoinPool treats a
 * boost whose coin object is inactive as free.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiCoinBoost : MonoBehaviour
{
    public GameObject coin;
    public GameObject text;
    public Animator anim;    

    void Start()
    {
        coin.SetActive(false);
    }


    public void Show(int amount, Vector3 pos)
    {

        GetComponent<RectTransform>().position = pos;

        if(amount > 0)
            text.GetComponent<Text>().text = "+" + amount.ToString();
        else
            text.GetComponent<Text>().text = amount.ToString();

        anim.SetTrigger("SHOW");

    }
}
