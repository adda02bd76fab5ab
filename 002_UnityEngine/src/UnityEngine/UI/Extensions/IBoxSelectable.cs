/*
 * Contract for items with settable selected and preSelected flags and a Transform.
 */
namespace UnityEngine.UI.Extensions {

	public interface IBoxSelectable {
		bool selected { get; set; }
		bool preSelected { get; set; }
		Transform transform { get; }
	}


}
