// Stand-in for the minimap package's item: it only keeps whether the object's icon shows.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour 
{
	public bool shown = true;

	public void DestroyItem (bool immediate) 
	{
		shown = false;
	}
}
