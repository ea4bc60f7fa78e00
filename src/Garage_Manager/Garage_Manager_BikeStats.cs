/*
 * Holds a bike's name and the material whose color the respray sliders change.
 */
using UnityEngine;

namespace Garage_Manager
{
	public class Garage_Manager_BikeStats : MonoBehaviour 
	{
		public bikeStats Info;
		[System.Serializable]
		public class bikeStats
		{
			public string bikeName;
			public Material mainColorMat;
		}
	}	
}
