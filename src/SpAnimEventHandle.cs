/*
 * Makes the assigned particle emitter emit when ShowEffect is called.
 */
using UnityEngine;

public class SpAnimEventHandle : MonoBehaviour 
{
	public ParticleEmitter fx;
		
	void ShowEffect()
	{
		fx.Emit();
	}
}
