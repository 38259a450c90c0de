/*
 * Base effect component; ShowEffect does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace BelreZa.Effect
{
	public class EffectBehaviour : MonoBehaviour {
	
		public virtual void ShowEffect(){
			
		}
	}
}
