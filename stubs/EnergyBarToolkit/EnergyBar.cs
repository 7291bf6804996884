// Stand-in for EnergyBar Toolkit: the bar value and the 3D filled renderer of the water fill, as state holders.
using UnityEngine;

namespace EnergyBarToolkit {
	public class EnergyBar : MonoBehaviour {
		public int valueCurrent = 50;
	}

	public abstract class EnergyBar3DBase : MonoBehaviour {
		public bool effectSmoothChange;
	}

	public class FilledRenderer3D : EnergyBar3DBase {
		public string[] atlasTexturesForeground = new string[0];
	}
}
