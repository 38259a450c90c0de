/*
 * Win effect: ShowEffect logs the call, then plays every particle system in its public array.
 */
using UnityEngine;

namespace BelreZa.Effect
{
	public class WinEffectBehaviour : EffectBehaviour {
	
		public ParticleSystem[] particleSystems;
		
		public override void ShowEffect(){
			Debug.Log("ShowEffect");
			foreach(ParticleSystem particleSystem in particleSystems){
				particleSystem.Play();
			}
		}
	}
}
