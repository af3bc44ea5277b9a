// Stand-in for Firebase Analytics, which can't be had here: it prints each event's name and
// keeps the names in order.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics 
	{
		public static List<string> events = new List<string> ();

		public static void LogEvent (string name) 
		{
			Console.WriteLine ("event " + name);
			events.Add (name);
		}
	}
}
