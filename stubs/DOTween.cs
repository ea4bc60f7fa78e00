// Stand-in for DOTween Pro's tween component (DG.Tweening): an animation, so nothing tweens; a
// restart is only counted.
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenAnimation : MonoBehaviour
	{
		public int restarts;

		public void DORestart() {
			restarts++;
		}
	}
}
