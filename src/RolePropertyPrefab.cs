using UnityEngine;

// the property item the push panel shows: sets which property its row stands for
public class RolePropertyPrefab : MonoBehaviour
{
    public int propertyId;
    public RolePropertyItem item;

    public void Init(int roleId, int propertyId, PayPos pageId)
    {
        this.propertyId = propertyId;
        item.propertyId = propertyId;
        item.Init(roleId, propertyId, pageId);
    }
}
