/*
 * Starts the sprite animation named by its argument on the character's spanim.
 */
using UnityEngine;

public class Player : MonoBehaviour 
{
	public exSprite character;
	
	void PlaySpriteAnim( string _name )
	{
		character.spanim.Play(_name);
	}

}
