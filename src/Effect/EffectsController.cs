using UnityEngine;

namespace BelreZa.Effect
{
	public class EffectsController : MonoBehaviour {
		
		private WinEffectBehaviour winEffect;
	
		// Use this for initialization
		void Start () {
			// Needs an object with this tag and a WinEffectBehaviour component in the scene at
			// Start.
			winEffect = GameObject.FindGameObjectWithTag(Tags.EFFECT_WIN_TAG).GetComponent<WinEffectBehaviour>();
		}
		
		// Update is called once per frame
		void Update () {
		
		}
		
		public void ShowWinEffect(){
			winEffect.ShowEffect();
		}
	}
}
