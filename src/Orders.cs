/*
 * Clones a template item for each order, then destroys the template so that only the clones
 * remain.
 */
using System.Collections.Generic;

public class Orders : Base
{
    public OrderItem baseOrderItem;

    public Orders Setup(List<LevelConfig.Order> orders)
    {
        foreach (var o in orders) baseOrderItem.Clone<OrderItem>().Setup(o, o.number);

        Destroy(baseOrderItem.gameObject);
        return this;
    }
}
