/*
 * Shows a digit string with the sprite renderers under this object, one digit per renderer, using
 * GameManager's number1Sprites. Each SetText overload stores the text and calls Init, which finds
 * the renderers once, trims the text, sets the sprites and hides unused renderers.
 */
using UnityEngine;
using UnityEngine.UI;





public class BitmapFont : MonoBehaviour
{
    private enum TextAlignment{
        left,
        center,
        right
    };
   
    private SpriteRenderer[] childs;
   
    public string num;
    [SerializeField]
    private TextAlignment align = TextAlignment.left;
   
   
    public void SetText(string tx)
    {
        num = tx;
      
    	Init();
    	
    }
    public void SetText(int tx)
    {
		num = tx + "";
        Init();
        
    }

    private void Init()
    {
        if (childs == null)
            childs = GetComponentsInChildren<SpriteRenderer>();
        // Only the last digits that the renderers can hold are shown.
        if (num.Length > childs.Length)
            num = num.Substring(num.Length - childs.Length);

        for (int i = 0; i < childs.Length; ++i)
        {
            if (i < num.Length)
            {
                // With right alignment the last digit sits at x = 0 and each earlier one 0.55
                // further left, so "42" puts 2 at 0 and 4 at -0.55.
                if (align == TextAlignment.right)
                {
                    childs[num.Length - i - 1].transform.localPosition = Vector3.left * (i * 0.55f);
                }

                // Subtracting 48, the code of '0', turns a digit character into a sprite index
                // from 0 to 9.
                int charIndex = num[num.Length - i - 1] - 48;
                childs[num.Length - i - 1].sprite = GameManager.Instance.number1Sprites[charIndex];
                childs[num.Length - i - 1].enabled = true;
            } else {
                childs[i].enabled = false;
            }
        }

    }

}
