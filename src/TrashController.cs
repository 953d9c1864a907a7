/*
 * Tracks which converter is selected for emptying. Clicking a converter that holds food selects it
 * and cancels any other selection, and clicking an empty converter or anywhere else cancels.
 * Clicking the trash empties the selected converter. Listeners get true when a converter becomes
 * ready and false when the selection ends.
 */
using UnityEngine;

public class TrashController : Service
{
    private ConvertorPresenter convertor;
    private FoodShelfPresenter trash;

    private System.Action<bool> onReadyToTrash = (bool a) => { };

    public TrashController()
    {
        convertor = null;
    }

    public void OnClickConvertor(ConvertorPresenter clickedConvertor)
    {
        if (clickedConvertor.currentFoods.Count != 0)
        {
            // Clicking the already selected converter again skips the cancel and signals ready
            // once more.
            if (convertor != null && convertor != clickedConvertor)
                convertor.CancelTrash();
            convertor = clickedConvertor;
            convertor.ReadyToEmpty();
            onReadyToTrash(true);
        }
        else
        {
            OnClickElseWhere();
        }
    }

    public void OnClickElseWhere()
    {
        if (convertor != null)
        {
            onReadyToTrash(false);
            convertor.CancelTrash();
        }

        convertor = null;
    }

    public void OnClickTrash()
    {
        if (convertor != null)
        {
            convertor.EmptyConvertor();
            convertor = null;
            onReadyToTrash(false);
        }
    }

    public void AddOnReadyTrashListener(System.Action<bool> callback)
    {
        onReadyToTrash += callback;
    }

    public void SetTrash(FoodShelfPresenter trash)
    {
        this.trash = trash;
    }
}
