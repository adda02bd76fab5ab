/*
 * Two navigation modes: Auto 0 and Manual 1.
 */
namespace UnityEngine.UI.Extensions{

    public enum NavigationMode
	{
		Auto, Manual
	}

}
