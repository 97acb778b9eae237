using UnityEngine;

namespace Tiled2Unity
{
	// This component is added to imported Tiled2Unity assets
	public class ImportBehaviour : MonoBehaviour 
	{
		// Store some name of the import that we want to show as an error
		public string ImportName;

		void Update()
		{
			// Logs every frame, so the error repeats until the object is removed from the scene.
			Debug.LogError(string.Format("ImportBehaviour {0} left in scene after importing. Check if import was successful and remove this object from scene {1}", ImportName, this.gameObject.name));
		}
	}
}
