using TordeRel;
using System;
using UnityEngine;

namespace TordeRel
{
	// Dispatches events associated with an explosion.
	// Relays information to individual GameObjects so they can
	// e.g. run their own particle system or whatever...
	//
	// "Exploded" is sent when the delay (default 2 seconds) has passed before exploding; a good time to spawn PFX, destroy objects etc.
	// "ExplosionInitiated" is sent at start (when Explode() is called); a good time to for countdown effects, animations etc.
	public class Explosion : InitializationBehaviour
	{
		private bool _isExploded = false;
		public bool dontExplode;
		
		
		[SerializeField]
		public float delay = 2.0f;
		
		public event Action Exploded;
		public event Action ExplosionInitiated;
		
		
		public bool isExploded
		{
			get
			{
				return _isExploded;
			}
			private set
			{
				_isExploded = value;
			}
		}
		
		public void Explode()
		{
			// The flag is set before any other check, so a second call does nothing even if the
			// first call was suppressed by dontExplode.
			if (!this.isExploded)
			{
				this.isExploded = true;
				if (dontExplode)
				{
					Debug.LogWarning("would have explosioded", this);
					return;
				}
				// When nothing listens to Exploded, ExplosionInitiated is not raised either and no
				// delayed call is scheduled.
				if (Exploded != null)
				{
					if (ExplosionInitiated != null)
						ExplosionInitiated();
					
					// Invoke finds the method by name, so renaming ExplodeForReal silently breaks
					// the delayed explosion.
					Invoke("ExplodeForReal", this.delay);
				}
			}
		}
		
		private void ExplodeForReal()
		{
			if (Exploded != null)
				Exploded();
		}
	}
}
