// Stand-in for the minimap asset's map and map-item scripts; it draws no map. An item's icon is
// the object that the host gives it.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public GameObject icon;

    /// <summary>true hides the item's icon, false shows it again.</summary>
    public void DestroyItem(bool hide) => icon.SetActive(!hide);
}
