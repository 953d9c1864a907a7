/*
 * Sets up a fixed list of convertor slots for one convertor type from inventory data. The whole
 * group is hidden when that convertor is not visible in the kitchen; otherwise the first
 * SlotNumber() slots are set up and the rest are hidden.
 */
using System.Collections.Generic;
using LorviRa;
using TelreTro;

public class ConvertorGroup : Base
{
    public ConvertorConfig.Type convertorType;
    public List<ConvertorPresenter> convertors;

    public ConvertorGroup Setup()
    {
        var convertorData = gameManager.inventoryModel.GetConvertorData(convertorType); 
        if (!KitchenManager.IsConvertorVisible(convertorData.convertorRef))
        {
            gameObject.SetActive(false);
            return this;
        }
        var availableSLotNumber = convertorData.SlotNumber();
        for (var i = 0; i < convertors.Count; i++)
        {
            if (i < availableSLotNumber)
            {
                convertors[i].Setup(convertorData);
            }
            else
            {
                convertors[i].gameObject.SetActive(false);
            }
        }
        return this;
    }
}
