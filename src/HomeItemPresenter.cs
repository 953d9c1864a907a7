/*
 * Wires a like button that flips its own image between the ON and OFF sprites on each click.
 */
using UnityEngine;
using UnityEngine.UI;

public class HomeItemPresenter : MonoBehaviour
{
    public ToggleClass likeBtn;
    // Start is called before the first frame update
    void Start()
    {
        likeBtn.Btn.onClick .AddListener(()=>Like_OnClick());
    }

    public void Like_OnClick()
    {
        // Sprites are compared by reference, so an image showing neither sprite is left unchanged.
        if (likeBtn.Btn.image.sprite == likeBtn.OFF)
        {
            likeBtn.Btn.image.sprite = likeBtn.ON;
        }
        else if (likeBtn.Btn.image.sprite == likeBtn.ON)
        {
            likeBtn.Btn.image.sprite = likeBtn.OFF;
        }
    }
}
