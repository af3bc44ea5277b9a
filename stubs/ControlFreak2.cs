// Stand-in for the ControlFreak2 input package: the host sets the key that is down for a frame.
using UnityEngine;

namespace ControlFreak2
{
	public static class CF2Input 
	{
		public static KeyCode? pressed;

		public static bool GetKeyDown (KeyCode key) 
		{
			return pressed == key;
		}
	}
}
