/*
 * Fills in one recipe step inside an order: the container sprite, one cloned input icon for each
 * input, the convertor icon, the output image and the step number. The template inputBaseItem is
 * destroyed once every input has been cloned from it.
 */
using TelreTro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each operation icon inside order slot for customer
/// </summary>
public class OperationPresenter : Base
{
    public Image containerImage;
    public RectTransform inputContent;
    public OperationInputIcon inputBaseItem;
    public Image convertorImage;
    public RectTransform outputContent;
    public Image outputItem;
    public LocalText operationStepNumberLabel;

    public OperationPresenter Setup(OperationConfig operation, Sprite containerSprite, int stepNumber)
    {
        containerImage.sprite = containerSprite;
        // The grid size is set before cloning, so every input icon uses the cell size chosen for
        // this input count.
        SetGridLayoutCellSize(operation.inputs.Count);
        foreach (FoodConfig item in operation.inputs)
        {
            inputBaseItem.Clone<OperationInputIcon>(inputContent, false).Setup(item);
        }
        Destroy(inputBaseItem.gameObject);
        convertorImage.sprite = operation.convertor.icon;
        outputItem.GetComponent<Image>().sprite = operation.output.image;
        operationStepNumberLabel.SetText(stepNumber.ToString());

        return this;
    }

    /// <summary>
    /// Cell size by input count: 1 gives 70×50; 2 to 4 give 60×45; 5 or 6 give 45×45. Zero or more
    /// than six inputs keep the layout's current size.
    /// </summary>
    private void SetGridLayoutCellSize(int operationInputNumbers)
    {
        GridLayoutGroup layout = inputContent.GetComponent<GridLayoutGroup>();
        switch (operationInputNumbers)
        {
            case 1:
                layout.cellSize = new Vector2(70, 50);
                break;

            case 2:
            case 3:
            case 4:
                layout.cellSize = new Vector2(60, 45);
                break;

            case 5:
            case 6:
                layout.cellSize = new Vector2(45, 45);
                break;

            default:
                break;
        }
    }

}
