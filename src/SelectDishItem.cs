/*
 * Holds image and text references for a dish entry. Setup changes nothing and returns the item.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectDishItem : Base
{
    public Image containerImage;
    public Image foodImage;
    public Image newRecipeTag;
    public Text foodTitle;

    public SelectDishItem Setup()
    {
        return this;
    }
}
